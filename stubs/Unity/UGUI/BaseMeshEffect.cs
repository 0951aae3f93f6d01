// Stand-in for UnityEngine.UI.BaseMeshEffect (Unity UI): a component that changes the mesh of the graphic on its object; the
// graphic calls ModifyMesh each time it rebuilds.
using UnityEngine;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
