// Stand-in for UnityEngine.SkinnedMeshRenderer (Unity engine): a renderer for a skinned mesh; see Renderer.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
