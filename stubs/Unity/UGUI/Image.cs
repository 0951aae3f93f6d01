// Stand-in for UnityEngine.UI.Image (Unity UI): a graphic showing a sprite.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        // The sprite's own size in pixels becomes the rectangle's size.
        public void SetNativeSize()
        {
            if (sprite == null)
                return;
            Rect r = sprite.rect;
            rectTransform.sizeDelta = new Vector2(r.width, r.height);
        }
    }
}
