// Stand-in for UnityEngine.UI.RawImage (Unity UI): a graphic showing a texture.
using UnityEngine;

namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }
}
