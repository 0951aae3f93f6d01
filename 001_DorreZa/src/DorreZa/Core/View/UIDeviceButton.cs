/*
 * Holds one device button's UI parts and exposes calls to wire its events and to update its label,
 * status marker, icon, toggle and enabled state. Click and press handlers share one listener on
 * the button itself, whose parameter carries a string. The find button has a listener of its own.
 */
using UnityEngine;

namespace DorreZa.Core.View
{
    public class UIDeviceButton : MonoBehaviour
    {
        [SerializeField]
        private UILabel buttonText;
        [SerializeField]
        private GameObject selectKuang;
        [SerializeField]
        private GameObject status;
        [SerializeField]
        private UITexture sprite;
        [SerializeField]
        private UIButton findDevice;
        [SerializeField]
        private UIToggle button;
        [SerializeField]
        private GameObject isAdd;
        [SerializeField]
        private BoxCollider boxCollider;

        /// <summary>
        /// SetItemOnClick and SetItemOnPress write the same parameter field, so the name from
        /// whichever runs later wins.
        /// </summary>
        public void SetItemOnClick(UIEventListener.VoidDelegate callback, string name)
        {
            UIEventListener.Get(gameObject).onClick = callback;
            UIEventListener.Get(gameObject).parameter = name;
        }

        public void SetItemOnPress(UIEventListener.BoolDelegate callback, string name)
        {
            UIEventListener.Get(gameObject).onPress = callback;
            UIEventListener.Get(gameObject).parameter = name;
        }

        public void SetFindDeviceButton(UIEventListener.VoidDelegate callback, string name)
        {
            UIEventListener.Get(findDevice.gameObject).onClick = callback;
            UIEventListener.Get(findDevice.gameObject).parameter = name;
        }

        /// <summary>
        /// A null argument leaves that part unchanged. Status "1" hides the status marker and any
        /// other non-null value shows it.
        /// </summary>
        public void UpdateFurniture(string _name, string _status, Texture _texture)
        {
            if (_name != null)
            {
                buttonText.text = _name;
            }
            if (_status != null)
            {
                if (_status.Equals("1"))
                {
                    status.SetActive(false);
                }
                else
                {
                    status.SetActive(true);
                }
            }
            if (_texture != null)
            {
                sprite.mainTexture = _texture;
            }
        }

        /// <summary>
        /// Same status rule as UpdateFurniture, without touching the name or icon.
        /// </summary>
        public void UpdateMqttStatus(string _status)
        {
            if (_status != null)
            {
                if (_status.Equals("1"))
                {
                    status.SetActive(false);
                }
                else
                {
                    status.SetActive(true);
                }
            }
        }

        public void UpdateMqttName(string _name)
        {
            if (_name != null)
            {
                buttonText.text = _name;
            }
        }

        /// <summary>
        /// Returns 1 when toggled on and 0 otherwise, so callers can test or sum selections.
        /// </summary>
        public int GetCount()
        {
            if (button.value)
            {
                return 1;
            }
            return 0;
        }

        public void InitToggle()
        {
            button.value = false;
        }

        /// <summary>
        /// The isAdd marker follows _isAdd. The collider is on only when the device is not added
        /// and is online: (false, true) enables it and the other three pairs disable it.
        /// </summary>
        public void ButtonEnable(bool _isAdd, bool _isOnline)
        {
            isAdd.SetActive(_isAdd);
            if (!_isAdd && _isOnline)
            {
                boxCollider.enabled = true;
            }
            else
            {
                boxCollider.enabled = false;
            }
        }
    }
}
