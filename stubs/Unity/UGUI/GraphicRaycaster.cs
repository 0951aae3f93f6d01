// Stand-in for UnityEngine.UI.GraphicRaycaster (Unity UI): finds the graphics of its canvas under a screen point. The canvas is
// the top of the raycaster's hierarchy; a canvas's world x and y are screen pixels (an overlay canvas), so a graphic is hit when
// the point, brought into its RectTransform's space, lies inside its rect. Results come topmost first (last drawn first).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : MonoBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Vector3 screenPoint = new Vector3(eventData.position.x, eventData.position.y, 0f);
            Graphic[] graphics = transform.root.GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                if (!g.enabled)
                    continue;
                RectTransform rt = g.rectTransform;
                Vector3 local = rt.InverseTransformPoint(screenPoint);
                if (rt.rect.Contains(new Vector2(local.x, local.y)))
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }
}
