// Stand-in for UnityEngine.UI.CanvasScaler (Unity UI): the scale factor of the canvas it sits on. Setting it scales the canvas's
// transform, so every UI element under it grows or shrinks on screen (and in the hit tests) by that factor.
using UnityEngine;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class CanvasScaler : MonoBehaviour
    {
        float scale = 1f;

        public float scaleFactor
        {
            get { return scale; }
            set
            {
                scale = value;
                transform.localScale = new Vector3(value, value, 1f);
            }
        }
    }
}
