// Stand-in for UnityEngine.Random (Unity engine): named by a using alias in LannotecUtils.cs; no member of it is called.
namespace UnityEngine
{
    public static class Random
    {
    }
}
