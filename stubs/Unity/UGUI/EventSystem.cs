// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI): turns the mouse (or first touch) into pointer events. When the
// button goes down, the topmost UI object under the pointer that has a click handler (itself or a parent) is pressed; when it
// comes up over that same object, its IPointerClickHandler components get OnPointerClick. Only the first enabled event system
// works, as in the engine.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem current;
        GameObject pressed;

        void OnEnable()
        {
            if (current == null)
                current = this;
        }

        void OnDisable()
        {
            if (current == this)
                current = null;
        }

        void Update()
        {
            if (current != this)
                return;
            if (Input.GetMouseButtonDown(0))
            {
                PointerEventData down = NewEvent();
                pressed = ClickHandlerUnder(down);
            }
            if (Input.GetMouseButtonUp(0))
            {
                PointerEventData up = NewEvent();
                GameObject released = ClickHandlerUnder(up);
                GameObject target = pressed;
                pressed = null;
                if (target != null && released == target)
                    foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
                        handler.OnPointerClick(up);
            }
        }

        PointerEventData NewEvent()
        {
            PointerEventData e = new PointerEventData(this);
            e.position = Input.mousePosition;
            e.pressPosition = e.position;
            return e;
        }

        // The nearest object, from the topmost hit up through its parents, that handles clicks.
        GameObject ClickHandlerUnder(PointerEventData eventData)
        {
            List<RaycastResult> hits = new List<RaycastResult>();
            foreach (GraphicRaycaster raycaster in FindObjectsOfType<GraphicRaycaster>())
                if (raycaster.enabled)
                    raycaster.Raycast(eventData, hits);
            if (hits.Count == 0)
                return null;
            for (Transform t = hits[0].gameObject.transform; t != null; t = t.parent)
                if (t.GetComponent<IPointerClickHandler>() != null)
                    return t.gameObject;
            return null;
        }
    }
}
