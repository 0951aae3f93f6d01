/*
 * Fills and reads back the detail panel for one furniture item: name, size labels, picture, lock
 * state, an editable text and an opening angle. SetType shows none, one or two linked-device
 * slots, and SetDeviceName and SetDeviceBtnName label them. Button clicks go to callbacks the
 * caller supplies; user edits are read back through GetText, GetAngle and GetIsLock.
 */
using System;
using UnityEngine;

namespace DorreZa.Core.View
{
    public class UIFurnitureInfoView : MonoBehaviour
    {
        [SerializeField]
        private UILabel nameLabel = null;
        [SerializeField]
        private UILabel lLabel = null;
        [SerializeField]
        private UILabel wLabel = null;
        [SerializeField]
        private UILabel hLabel = null;
        [SerializeField]
        private UIInput textLabel = null;   //修改名称的框
        [SerializeField]
        private UIInput angleLabel = null;  //弹开角度的框
        [SerializeField]
        private UITexture texture = null;
        [SerializeField]
        private UIButton closeButton = null;
        [SerializeField]
        private UIToggle lockButton = null; //锁按钮

        [SerializeField]
        private GameObject Layer3 = null;       //链接设备的界面
        [SerializeField]
        private GameObject[] Devices = null;
        [SerializeField]
        private UILabel[] DeviceNames = null;
        [SerializeField]
        private UILabel[] DeviceBtnNames = null;    //按钮的名称
        [SerializeField]
        private Transform[] DeviceBtns = null;          //家具按钮



        /// <summary>
        /// 设定关闭按钮的回调
        /// </summary>
        public void SetCloseButtonOnClick(UIEventListener.VoidDelegate callback)
        {
            UIEventListener.Get(closeButton.gameObject).onClick = callback;
        }

        /// <summary>
        /// Each null argument leaves its field as it was. isLock is always applied. Text and angle
        /// are written to the inputs' text, while the getters below read their value.
        /// </summary>
        public void UpdateInfo(string _name, string _length, string _width, string _height, Texture _background, bool isLock, string _text, string _angle)
        {
            if (_name != null)
            {
                nameLabel.text = _name;
            }
            if (_length != null)
            {
                lLabel.text = _length;
            }
            if (_width != null)
            {
                wLabel.text = _width;
            }
            if (_height != null)
            {
                hLabel.text = _height;
            }
            if (_background != null)
            {
                texture.mainTexture = _background;
            }
            lockButton.value = isLock;
            if (_text != null)
            {
                textLabel.text = _text;
            }
            if (_angle != null)
            {
                angleLabel.text = _angle;
            }
        }

        /// <summary>
        /// Returns whatever the user has typed since UpdateInfo, not only the value that was
        /// loaded.
        /// </summary>
        public string GetText()
        {
            return textLabel.value;
        }

        public string GetAngle()
        {
            return angleLabel.value;
        }

        public bool GetIsLock()
        {
            return lockButton.value;
        }

        public void SetType(int deviceNum)
        {
            // 0 hides the whole device layer, 1 shows only the first slot, and 2 shows both. Any
            // other number leaves the panel as it was.
            switch (deviceNum)
            {
                case 0:
                    Layer3.SetActive(false);
                    break;
                case 1:
                    Layer3.SetActive(true);
                    Devices[0].SetActive(true);
                    Devices[1].SetActive(false);
                    break;
                case 2:
                    Layer3.SetActive(true);
                    Devices[0].SetActive(true);
                    Devices[1].SetActive(true);
                    break;
            }
        }

        public void SetDeviceName(int index, string name)
        {
            // Blank names become a one-based default: index 0 shows "Key1".
            if (name.Trim() == string.Empty)
            {
                DeviceNames[index].text = "Key" + (index + 1);
            }
            else
            {
                DeviceNames[index].text = name;
            }
        }

        public void SetDeviceBtnName(int index, string name)
        {
            DeviceBtnNames[index].text = name;
        }

        public string GetDeviceBtnName(int index)
        {
            return DeviceBtnNames[index].text;
        }

        /// <summary>
        /// 设定设备按钮的回调
        /// </summary>
        public void SetDeviceBtnOnClick(int index, UIEventListener.VoidDelegate callback)
        {
            UIEventListener.Get(DeviceBtns[index].gameObject).onClick = callback;
        }
    }

}
