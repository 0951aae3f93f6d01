// Stand-in for UnityEngine.RaycastHit2D (Unity engine): only declared as an unused field in DrawLine.cs; nothing reads it.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
    }
}
