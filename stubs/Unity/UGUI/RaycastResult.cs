// Stand-in for UnityEngine.EventSystems.RaycastResult (Unity UI): one UI object under the pointer.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
