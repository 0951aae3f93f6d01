/*
 * Sets up one category tab in the furniture catalogue: its caption, a background and a checkmark
 * texture, and a click callback carrying the page name.
 */
using UnityEngine;

namespace DorreZa.Core.View
{
    public class UIFurnitureToggleButton : MonoBehaviour
    {
        [SerializeField]
        private UILabel buttonText = null;  //家具类别
        [SerializeField]
        private UITexture background = null;    //背景
        [SerializeField]
        private UITexture checkmark = null;     //勾号

        /// <summary>
        /// 设定家具按钮选择的回调
        /// </summary>
        public void SetItemOnClick(UIEventListener.VoidDelegate callback, string pageName)
        {
            UIEventListener.Get(gameObject).onClick = callback;
            UIEventListener.Get(gameObject).parameter = pageName;
        }

        public void UpdateToggle(string _name, Texture _background, Texture _checkmark)
        {
            if (_name != null)
            {
                buttonText.text = _name;
            }
            if (_background != null)
            {
                background.mainTexture = _background;
            }
            // Each null texture argument keeps the image already assigned.
            if (_checkmark != null)
            {
                checkmark.mainTexture = _checkmark;
            }
        }
    }
}
