// Stand-in for UnityEngine.ParticleSystem (Unity engine): no particles are simulated; the system holds its settings. As in the
// engine, a particle system comes with its renderer (ParticleSystemRenderer), which starts with the default particle material.
namespace UnityEngine
{
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        private float m_Duration = 5f;

        public bool loop = true;
        public Color startColor = Color.white;
        public float startSize = 1f;

        public float duration { get { return m_Duration; } }
    }

    public class ParticleSystemRenderer : Renderer
    {
        ParticleSystemRenderer()
        {
            Material material = new Material();
            material.name = "Default-Particle";
            sharedMaterial = material;
        }
    }
}
