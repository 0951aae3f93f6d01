// Stand-in for UnityEngine.UI.Text (Unity UI): a graphic showing a string at a font size.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        string textValue = "";
        int fontSizeValue = 14;

        public virtual string text
        {
            get { return textValue; }
            set { textValue = value ?? ""; }
        }

        public int fontSize
        {
            get { return fontSizeValue; }
            set { fontSizeValue = value; }
        }
    }
}
