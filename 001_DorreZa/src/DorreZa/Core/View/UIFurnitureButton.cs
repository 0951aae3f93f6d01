/*
 * Drives one furniture entry in the catalogue grid: its name, dimensions, picture, and a slider
 * that picks a quantity. The slider's 0–1 value maps to a count in tenths, which the owning list
 * sums to size the insert button. Disabling the box collider makes the entry ignore input.
 */
using UnityEngine;
using DorreZa.Net;

namespace DorreZa.Core.View
{
    public class UIFurnitureButton : MonoBehaviour
    {
        [SerializeField]
        private UILabel buttonText = null;  //名称
        [SerializeField]
        private UILabel valueText = null;   //长宽高
        [SerializeField]
        private UITexture background = null;    //背景
        [SerializeField]
        private UISlider slider = null;
        [SerializeField]
        private BoxCollider boxcollider = null;

        /// <summary>
        /// 设定家具按钮的回调
        /// </summary>
        public void SetItemOnClick(UIEventListener.VoidDelegate callback, string pageName)
        {
            UIEventListener.Get(gameObject).onClick = callback;
            UIEventListener.Get(gameObject).parameter = pageName;
        }

        public void SetItemOnPress(UIEventListener.BoolDelegate callback, string pageName)
        {
            UIEventListener.Get(gameObject).onPress = callback;
            // Click and press share one listener parameter, so the later call's page name wins.
            UIEventListener.Get(gameObject).parameter = pageName;
        }

        public void UpdateFurniture(string _name, string _length, string _width, string _height, Texture _background)
        {
            if (_name != null)
            {
                buttonText.text = _name;
                if (_length != null && _width != null && _height != null)
                {
                    // Built from the three size strings, for example "l:120cm w:60cm h:75".
                    // Dimensions and picture update only when a name is given.
                    valueText.text = "l:" + _length + "cm w:" + _width + "cm h:" + _height;
                }
                if (_background != null)
                {
                    background.mainTexture = _background;
                }
            }
        }

        public void InitSlider()
        {
            slider.gameObject.SetActive(true);
            // Raises a near-zero value to 0.1 so a freshly shown slider counts as 1.
            if (slider.value < 0.1f)
            {
                slider.value = 0.1f;
            }
        }

        public void CloseSlider()
        {
            slider.gameObject.SetActive(false);
            slider.value = 0f;
        }

        public void OnChange()
        {
            // Below a value of 0.05 the count rounds to 0, so the slider hides and resets; 0.34
            // would round to 3 and stay.
            if (Mathf.RoundToInt(slider.value * 10) < 1)
            {
                slider.gameObject.SetActive(false);
                slider.value = 0;
            }
        }

        public int GetCount()
        {
            return Mathf.RoundToInt(slider.value * 10);
        }

        public void Enable(bool isEnable)
        {
            boxcollider.enabled = isEnable;
        }
    }
}
