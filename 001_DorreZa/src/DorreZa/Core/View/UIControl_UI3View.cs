/*
 * Paints a panel with a power button, a toggle named buttonXuancai and a pressable texture with a
 * marker point. UpdateUI shows the power state through the button's sprite name. When
 * buttonXuancai is on, it locks the power button and the texture. GetButtonOnOffState reads the
 * power state back from the sprite name. OnPressState moves and colours the marker while the
 * texture is pressed, and GetPositonX and GetPositonY turn the marker position into texture pixel
 * coordinates.
 */
using System;
using UnityEngine;
using DorreZa.Net;
using DorreZa.Core.View;
using DorreZa.Utils;
namespace DorreZa.Core.View
{
    public class UIControl_UI3View : MonoBehaviour
    {
        [SerializeField]
        private UILabel deviceName;

        [SerializeField]
        private UIButton buttonOnOff;

        [SerializeField]
        private UIToggle buttonXuancai;

        [SerializeField]
        private UIButton buttonXuancaiEnable;

        [SerializeField]
        private GameObject button;

        [SerializeField]
        private GameObject point;

        [SerializeField]
        private UISprite sprite;

        /// <summary>
        /// Texture behind the pressable button, read in Awake; its width and height set the offsets
        /// used by GetPositonX and GetPositonY.
        /// </summary>
        public Texture2D tex;

        void Awake()
        {
            tex = button.GetComponent<UITexture>().mainTexture as Texture2D;
        }

        public void UpdateUI(string _name, bool _isOnline, bool _isOpen,bool _isXuancaiOpen)
        {
            if (_name != null)
            {
                deviceName.text = _name;
            }
            if (_isOnline)
            {
                buttonXuancaiEnable.isEnabled = true;
                if (_isOpen)
                {
                    buttonOnOff.normalSprite = "3D_btn_on_selected";
                }
                else
                {
                    buttonOnOff.normalSprite = "3D_btn_off_selected";
                }

                // While buttonXuancai is on, the texture collider and the power button are
                // disabled, so only the toggle stays usable.
                if (_isXuancaiOpen)
                {
                    buttonXuancai.value = true;
                    button.GetComponent<SphereCollider>().enabled = false;
                    buttonOnOff.isEnabled = false;
                }
                else
                {
                    buttonXuancai.value = false;
                    button.GetComponent<SphereCollider>().enabled = true;
                    buttonOnOff.isEnabled = true;
                }
            }
            else
            {
                // Offline shows the on sprite, so GetButtonOnOffState returns true while the
                // device is offline.
                button.GetComponent<SphereCollider>().enabled = false;
                buttonOnOff.normalSprite = "3D_btn_on_selected";
                buttonXuancai.value = false;
                buttonOnOff.isEnabled = false;
                buttonXuancaiEnable.isEnabled = false;
            }
        }

        public void SetTabButtonOnClick(int index, UIEventListener.VoidDelegate callback)
        {
            switch (index)
            {
                case 1:
                    UIEventListener.Get(buttonOnOff.gameObject).onClick = callback;
                    break;                
                case 2:
                    UIEventListener.Get(buttonXuancai.gameObject).onClick = callback;
                    break;
            }
        }

        /// <summary>
        /// Only the exact off sprite name counts as off; any other sprite name reads as on.
        /// </summary>
        public bool GetButtonOnOffState()
        {
            if (buttonOnOff.normalSprite.Equals("3D_btn_off_selected"))
            {
                return false;
            }
            return true;
        }

        public bool GetButtonXuancaiState()
        {
            return buttonXuancai.value;
        }

        public void SetButtonOnPress(UIEventListener.BoolDelegate callback)
        {
            UIEventListener.Get(button).onPress = callback;
        }

        /// <summary>
        /// The marker and the colour sprite are shown only while pressed; _pos is applied as a
        /// world position, not a local one.
        /// </summary>
        public void OnPressState(bool _onPress,Color _color,Vector2 _pos)
        {
            point.SetActive(_onPress);
            this.sprite.gameObject.SetActive(_onPress);
            if (_onPress)
            {
                sprite.color = _color;
                point.transform.position = _pos;
            }
        }

        public int GetPositonX()
        {
             // Adds half the texture width to the marker's local x, with integer halving. For a
             // width of 256, x = -28.4 gives 99.6, and the cast truncates it to 99.
             return (int)(point.transform.localPosition.x + tex.width / 2);
        }

        public int GetPositonY()
        {
            // Same conversion on the y axis, using half the texture height.
            return (int)(point.transform.localPosition.y + tex.height / 2);
        }
    }

}
