/*
 * Fills and reads back a device detail panel: name, icon, lock state, port names, linked-device
 * buttons and a skin picker. Callers push data in through UpdateInfo and the Set methods, then
 * read user edits back through the Get methods. Every button and input event is handled by a
 * callback the caller supplies; this class only wires it. OpenSkin builds the skin list,
 * SetSkinTexture shows the chosen image, and SkinObjActive and ChangeActive toggle the sub-panels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Net;

namespace DorreZa.Core.View
{
    public class UIDeviceInfoView : MonoBehaviour
    {
        [SerializeField]
        private UILabel nameLabel = null;   //设备名称

        [SerializeField]
        private UIInput textLabel = null;   //修改名称的框

        [SerializeField]
        private UITexture texture = null;   //设备图标

        [SerializeField]
        private UIButton closeButton = null;    //关闭按钮

        [SerializeField]
        private UIToggle lockButton = null; //锁按钮

        [SerializeField]
        private GameObject changeTextureObj = null;     //换肤界面

        [SerializeField]
        private GameObject layer3 = null;

        [SerializeField]
        private GameObject[] DeviceObjs = null;

        [SerializeField]
        private UIInput[] PortNames = null;    //设备端口名称

        [SerializeField]
        private UILabel[] DeviceBtnNames = null;    //按钮设备名称

        [SerializeField]
        private Transform[] DeviceBtns = null;      //按钮设备

        [SerializeField]
        private UITexture changeTexture = null;     //当前换肤图片

        [SerializeField]
        private UIButton deleteButton = null;       //删除按钮

        [SerializeField]
        private UIButton findDevice = null;     //查找设备

        [SerializeField]
        private UIGrid skinRoot = null;     //换肤图片列表

        [SerializeField]
        private UIButton skinCloseButton = null;    //换肤图片列表关闭按钮

        [SerializeField]
        private GameObject skinPrefab = null;

        /// <summary>
        /// A null name or texture leaves the current display unchanged. The lock toggle is always
        /// overwritten. The name goes to both the label and the edit box so the editor starts from
        /// the shown value.
        /// </summary>
        public void UpdateInfo(string _name, Texture _background, bool isLock)
        {
            if (_name != null)
            {
                nameLabel.text = _name;
                textLabel.value = _name;
            }
            if (_background != null)
            {
                texture.mainTexture = _background;
            }
            lockButton.value = isLock;
        }

        public void SkinObjActive(bool isActive)
        {
            changeTextureObj.SetActive(isActive);
        }

        public void SetSkinTexture(string spriteName)
        {
            changeTexture.mainTexture = LoadModelImageResources.GetTexture(spriteName);
        }

        /// <summary>
        /// Adds one child per entry under skinRoot, named by its list index, so earlier children
        /// stay if this is called again. Each child's listener parameter holds its image file name,
        /// so a click passes the clicked GameObject to CallBack and that name can be read from its
        /// listener. repositionNow makes the grid lay the new children out.
        /// </summary>
        public void OpenSkin(List<GoodsData> skinData, UIEventListener.VoidDelegate CallBack)
        {
            for (int i = 0; i < skinData.Count; i++)
            {
                GameObject skin = NGUITools.AddChild(skinRoot.gameObject, skinPrefab);
                skin.name = i.ToString();
                string textureName = skinData[i].ImageFileName;
                skin.GetComponent<UITexture>().mainTexture = LoadModelImageResources.GetTexture(textureName);
                UIEventListener.Get(skin).onClick = CallBack;
                UIEventListener.Get(skin).parameter = textureName;
            }
            skinRoot.repositionNow = true;
        }

        public void ChangeActive(bool isActive)
        {
            layer3.SetActive(isActive);
        }

        /// <summary>
        /// 设定关闭按钮的回调
        /// </summary>
        public void SetCloseButtonOnClick(UIEventListener.VoidDelegate callback)
        {
            UIEventListener.Get(closeButton.gameObject).onClick = callback;
        }

        /// <summary>
        /// 设定删除按钮的回调
        /// </summary>
        public void SetDeleteButtonOnClick(UIEventListener.VoidDelegate callback)
        {
            UIEventListener.Get(deleteButton.gameObject).onClick = callback;
        }

        /// <summary>
        /// 设定查找设备按钮的回调
        /// </summary>
        public void SetFindDeviceButton(UIEventListener.VoidDelegate callback)
        {
            UIEventListener.Get(findDevice.gameObject).onClick = callback;
        }

        /// <summary>
        /// 设定名称输入按钮的回调
        /// </summary>
        public void SetModifyDeviceNameButton(EventDelegate.Callback callback)
        {
            // EventDelegate.Add appends to the submit list, unlike the onClick setters here, which
            // replace. Calling this twice therefore runs both callbacks on submit.
            EventDelegate.Add(textLabel.onSubmit, callback);
        }

        public void SetModifyPortNameButton(int index, EventDelegate.Callback callback)
        {
            // Appends like the device-name submit; index must be within PortNames.
            EventDelegate.Add(PortNames[index].onSubmit, callback);
        }

        public void SetSkinCloseButton(UIEventListener.VoidDelegate callback)
        {
            UIEventListener.Get(skinCloseButton.gameObject).onClick = callback;
        }

        public void SetSkinOpenButton(UIEventListener.VoidDelegate callback)
        {
            // The device icon itself serves as the button that opens the skin list.
            UIEventListener.Get(texture.gameObject).onClick = callback;
        }

        /// <summary>
        /// 设定设备按钮的回调
        /// </summary>
        public void SetDeviceBtnOnClick(int index, UIEventListener.VoidDelegate callback)
        {
            UIEventListener.Get(DeviceBtns[index].gameObject).onClick = callback;
        }

        public string GetModifyDeviceName()
        {
            return textLabel.value;
        }

        public void SetDeviceName(string text)
        {
            nameLabel.text = text;
            textLabel.value = text;
        }

        public bool GetIsLock()
        {
            return lockButton.value;
        }

        public void SetPortName(int index, string name)
        {
            // Blank or whitespace-only names fall back to a one-based default: index 2 gets "Ep3".
            // Any other name is kept as given, untrimmed.
            if (name.Trim() == string.Empty)
            {
                PortNames[index].value = "Ep" + (index + 1);
            }
            else
            {
                PortNames[index].value = name;
            }
        }

        public string GetModifyPortName(int index)
        {
            return PortNames[index].value;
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
        /// 设置端口个数
        /// </summary>
        public void SetPortObjAcitve(int count)
        {
            // Only switches on the first count port objects; entries from count onward keep
            // whatever active state they already had.
            for (int i = 0; i < count; i++)
            {
                DeviceObjs[i].SetActive(true);
            }
        }
    }
}
