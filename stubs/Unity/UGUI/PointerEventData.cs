// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity UI): a pointer's screen position and where it was pressed, for
// raycasts and pointer handlers.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        readonly EventSystem system;

        public PointerEventData(EventSystem eventSystem)
        {
            system = eventSystem;
        }

        public Vector2 position { get; set; }

        public Vector2 pressPosition { get; set; }
    }
}
