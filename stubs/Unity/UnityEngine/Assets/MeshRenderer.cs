// Stand-in for UnityEngine.MeshRenderer (Unity engine): a renderer for a mesh; see Renderer.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
