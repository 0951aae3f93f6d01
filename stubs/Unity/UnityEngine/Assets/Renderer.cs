// Stand-in for UnityEngine.Renderer (Unity engine): nothing is drawn; a renderer holds its materials. Reading
// material/materials gives the renderer its own copies, as the engine does; sharedMaterials is a copy of the array.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] shared = new Material[0];
        private bool ownCopies;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = value;
                ownCopies = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set
            {
                shared = value != null ? (Material[])value.Clone() : new Material[0];
                ownCopies = false;
            }
        }

        public Material material
        {
            get
            {
                MakeOwnCopies();
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                MakeOwnCopies();
                return sharedMaterials;
            }
            set { sharedMaterials = value; }
        }

        private void MakeOwnCopies()
        {
            if (ownCopies) return;
            for (int i = 0; i < shared.Length; i++)
                if (shared[i] != null)
                    shared[i] = new Material(shared[i]);
            ownCopies = true;
        }
    }
}
