/*
 * Displays and edits one device's details: its name, picture or skin, lock state, endpoint names
 * and the furniture items linked to it. ShowDeviceInfo is the entry point. It caches the device
 * record from DeviceAttr.DeviceData, the linked-item lists from Make2D.FindItem2Device and the
 * selected item's Furniture, then opens and fills the view. The chosen skin and the lock toggle
 * stay pending in skinName and in the view until the close button writes them into
 * furniture.deviceData. Name changes and the find-device request go to the server through
 * ModifyName and FindDevice with callbacks. While the handler is registered, UI_Mqtt messages for
 * this device refresh the shown names.
 */
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Character;
using DorreZa.Message;
using DorreZa.Net;

namespace DorreZa.Core.View
{
    public class DeviceInfoView : BaseView<DeviceInfoView>
    {
        private UIDeviceInfoView mView;
        /// <summary>
        /// Key into DeviceAttr.DeviceData; it is also compared with the ID cut from each MQTT
        /// topic.
        /// </summary>
        private string deviceId;
        /// <summary>
        /// Cached in ShowDeviceInfo and read by every later handler; the MQTT refresh reuses this
        /// object instead of looking it up again.
        /// </summary>
        private Device_childs device_childs;
        /// <summary>
        /// One list per device button slot, each holding the ItemDic keys of linked items; a
        /// non-empty list marks that slot as linked.
        /// </summary>
        private List<int>[] furnitureArrayList;
        /// <summary>
        /// Pending skin choice. Null or empty means no skin, and it is saved to the device data
        /// only on close.
        /// </summary>
        private string skinName;

        /// <summary>
        /// The selected item's Furniture as of ShowDeviceInfo; the close button writes the skin and
        /// lock back to it.
        /// </summary>
        private Furniture furniture;
        private CoroutineManager mCoroutineManager = new CoroutineManager();

        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.BaseLayer;
            }
        }

        public override bool IsStatic
        {
            get
            {
                return false;
            }
        }

        public override bool IsFullUI
        {
            get
            {
                return true;
            }
        }

        public override bool isDestroy
        {
            get
            {
                return true;
            }
        }

        public override string url
        {
            get
            {
                return "Prefab/UI/Scene/DeviceInfoView";
            }
        }

        public override string viewName
        {
            get
            {
                return "DeviceInfoView";
            }
        }

        public override bool isAssetbundle
        {
            get
            {
                return false;
            }
        }

        public override bool isLoadFromConfig
        {
            get
            {
                return false;
            }
        }

        public override ViewType viewType
        {
            get
            {
                return ViewType.NormalView;
            }
        }

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");

            mView = gameObject.GetComponent<UIDeviceInfoView>();
            mView.SetCloseButtonOnClick(onClickCloseButton);
            mView.SetDeleteButtonOnClick(onClickDeleteButton);
            mView.SetFindDeviceButton(onClickFindDeviceButton);
            mView.SetSkinCloseButton(onClickSkinCloseButton);
            mView.SetSkinOpenButton(onClickSkinOpenButton);
            mView.SetModifyDeviceNameButton(onClickModifyDeviceNameButton);
            // All four port inputs share one handler, which works out its slot from the name of
            // the current UIInput.
            mView.SetModifyPortNameButton(0, onClickModifyPortNameButton);
            mView.SetModifyPortNameButton(1, onClickModifyPortNameButton);
            mView.SetModifyPortNameButton(2, onClickModifyPortNameButton);
            mView.SetModifyPortNameButton(3, onClickModifyPortNameButton);
        }

        protected override void HandleAfterOpenView()
        {

        }

        protected override void HandleBeforeCloseView()
        {

        }

        public override void RegisterUpdateHandler()
        {
            // MQTT updates reach this view only between this call and CancelUpdateHandler.
            UIMessageManager.AddListener(UIMessageType.UI_Mqtt, GetMsg_UI_Mqtt);
        }

        public override void CancelUpdateHandler()
        {
            UIMessageManager.RemoveListener(UIMessageType.UI_Mqtt, GetMsg_UI_Mqtt);
        }

        public override void Update()
        {

        }

        public override void Destroy()
        {
            base.Destroy();
        }

        public void ShowDeviceInfo(string _deviceId)
        {
            deviceId = _deviceId;
            device_childs = DeviceAttr.DeviceData[deviceId];

            furnitureArrayList = Make2D.m_Instance.FindItem2Device(device_childs);

            furniture = Make2D.m_Instance.ItemDic[Make2D.m_Instance.selectItem].GetComponent<Furniture>();

            OpenView();

            // Each slot with linked items gets a release button. Unlinked slots get only a label
            // and no click handler from here.
            for (int i = 0; i < furnitureArrayList.Length; i++)
            {
                if (furnitureArrayList[i].Count > 0)
                {
                    mView.SetDeviceBtnName(i, "解除设备");
                    mView.SetDeviceBtnOnClick(i, DeviceBtnOnClick);
                }
                else
                {
                    mView.SetDeviceBtnName(i, "未连接");
                }
            }

            string name = device_childs.deviceName;

            // An unnamed device falls back to GwView's name for its type; the MQTT handler and the
            // rename callback use the same rule.
            if (string.IsNullOrEmpty(name))
            {
                name = Singleton<GwView>.Instance.setTypeName(device_childs.deviceType);
            }

            // The type image key is "UI_" plus the type, e.g. a type of 7 gives "UI_7". A missing
            // texture falls back to "UI_000".
            Texture2D texture = LoadModelImageResources.GetTexture(string.Format("UI_{0}", device_childs.deviceType));

            if (texture == null)
            {
                texture = LoadModelImageResources.GetTexture("UI_000");
            }

            // The saved skin, or none, is the current choice; a saved skin overrides the type image.
            skinName = furniture.deviceData.skin;
            if (!string.IsNullOrEmpty(furniture.deviceData.skin))
            {
                texture = LoadModelImageResources.GetTexture(furniture.deviceData.skin);
            }

            mView.UpdateInfo(name, texture, furniture.deviceData.isLock);

            // Offers the type's SkinGoods as skin choices. Picking one calls
            // onClickChangeSkinButton, which only previews it.
            mView.OpenSkin(DeviceAttr.DeviceAttrs[device_childs.deviceType].SkinGoods, onClickChangeSkinButton);

            // Shows one name per endpoint, in data order; SetPortObjAcitve then receives the
            // endpoint count.
            for (int i = 0; i < device_childs.data.Count; i++)
            {
                mView.SetPortName(i, device_childs.data[i].epName);
            }

            mView.SetPortObjAcitve(device_childs.data.Count);
        }

        private void GetMsg_UI_Mqtt(MobaMessage msg)
        {
            if (msg != null)
            {
                string topic = (string)msg.Param;
                // Drops only the first character of the topic, e.g. "xAB12" becomes "AB12", before
                // it is compared with deviceId.
                string _deviceId = topic.Substring(1, topic.Length - 1);

                // Messages for other devices are ignored.
                if (deviceId.Equals(_deviceId))
                {
                    if (string.IsNullOrEmpty(device_childs.deviceName))
                    {
                        string name = Singleton<GwView>.Instance.setTypeName(device_childs.deviceType);
                        mView.SetDeviceName(name);
                    }
                    else
                    {
                        mView.SetDeviceName(device_childs.deviceName);
                    }

                    for (int i = 0; i < device_childs.data.Count; i++)
                    {
                        mView.SetPortName(i, device_childs.data[i].epName);
                    }
                }
            }
        }

        private void onClickCloseButton(GameObject go)
        {
            // Commits the pending choices. skinName may be null after Delete, and the lock is
            // taken from the view's toggle rather than from the data.
            furniture.deviceData.skin = skinName;
            furniture.deviceData.isLock = mView.GetIsLock();
            CloseView(true);
        }

        private void onClickDeleteButton(GameObject go)
        {
            // Delete only clears the pending skin; nothing is saved until the close button.
            mView.SkinObjActive(false);
            skinName = null;
        }

        private void onClickFindDeviceButton(GameObject go)
        {
            // Each success shows a two-button popup. Its first action, findDeviceButton, closes
            // the popup and sends the request again, so the loop ends only through closePopView.
            // The failure callback does nothing.
            new FindDevice(device_childs.gwID, deviceId)
            {
                successCallBack = (bool backObj) =>
                {
                    Singleton<PopView>.Instance.ShowTwoButton("你的设备会闪三十秒，请查找", "未找到", "已找到", findDeviceButton,closePopView);
                },
                failedCallBack = (webServiceErrorCode error) =>
                {

                }
            }.StartServiceDelegte();
        }

        private void findDeviceButton()
        {
            Singleton<PopView>.Instance.CloseView(true);
            // Same request and popup as onClickFindDeviceButton, sent again after the current
            // popup is closed.
            new FindDevice(device_childs.gwID, deviceId)
            {
                successCallBack = (bool backObj) =>
                {
                    Singleton<PopView>.Instance.ShowTwoButton("你的设备会闪三十秒，请查找", "未找到", "已找到", findDeviceButton, closePopView);
                },
                failedCallBack = (webServiceErrorCode error) =>
                {

                }
            }.StartServiceDelegte();
        }

        private void closePopView()
        {
            Singleton<PopView>.Instance.CloseView(true);
        }

        private void onClickModifyDeviceNameButton()
        {
            string name = mView.GetModifyDeviceName();

            // The request carries the first endpoint's ep, epType and epName along with the new
            // device name, so the device needs at least one endpoint.
            new ModifyName(deviceId, device_childs.gwID, name, device_childs.deviceType, device_childs.data[0].ep, device_childs.data[0].epType, device_childs.data[0].epName)
            {
                successCallBack = (bool backObj) =>
                {
                    // An empty name is shown as the type's default name.
                    if (string.IsNullOrEmpty(name))
                    {
                        string _name = Singleton<GwView>.Instance.setTypeName(device_childs.deviceType);
                        mView.SetDeviceName(_name);
                    }
                    else
                    {
                        mView.SetDeviceName(name);
                    }
                },
                failedCallBack = (webServiceErrorCode error) =>
                {

                }
            }.StartServiceDelegte();
        }

        private void onClickModifyPortNameButton()
        {
            string name = mView.GetModifyDeviceName();
            // The input's GameObject must be named "0" to "3". Other numeric names leave ep empty,
            // and a non-numeric name makes int.Parse throw FormatException.
            int index = int.Parse(UIInput.current.gameObject.name);

            string ep = string.Empty;

            // Slots 0 to 3 map in order to endpoint codes "14" to "17", e.g. slot 2 sends "16".
            switch (index)
            {
                case 0:
                    ep = "14";
                    break;
                case 1:
                    ep = "15";
                    break;
                case 2:
                    ep = "16";
                    break;
                case 3:
                    ep = "17";
                    break;
            }

            string epName = mView.GetModifyPortName(index);

            // The device-name input is sent as well, together with the new endpoint name and the
            // stored epType for that slot.
            new ModifyName(deviceId, device_childs.gwID, name, device_childs.deviceType, ep, device_childs.data[index].epType, epName)
            {
                successCallBack = (bool backObj) =>
                {
                    mView.SetPortName(index, epName);
                },
                failedCallBack = (webServiceErrorCode error) =>
                {
                    // On failure the label goes back to the stored epName.
                    mView.SetPortName(index, device_childs.data[index].epName);
                }
            }.StartServiceDelegte();
        }

        private void onClickSkinCloseButton(GameObject go)
        {
            mView.ChangeActive(false);
        }

        private void onClickSkinOpenButton(GameObject go)
        {
            mView.ChangeActive(true);
        }

        private void onClickChangeSkinButton(GameObject go)
        {
            // The skin name travels in the listener's parameter. It is previewed and kept in
            // skinName, and saved only on close.
            string skin = UIEventListener.Get(go).parameter as string;
            mView.SkinObjActive(true);
            skinName = skin;
            mView.SetSkinTexture(skin);
        }

        private void DeviceBtnOnClick(GameObject go)
        {
            // The parent's name is read from its seventh character on and taken as 1-based, e.g. a
            // parent named "abcdef3" maps to slot 2.
            string index = go.transform.parent.name.Substring(6);
            int num = int.Parse(index) - 1;
            mView.SetDeviceBtnName(num, "未连接");

            // Every item linked through this slot is unlinked.
            for (int i = 0; i < furnitureArrayList[num].Count; i++)
            {
                GameObject itemNewGo = Make2D.m_Instance.ItemDic[furnitureArrayList[num][i]];
                Furniture itemfur = itemNewGo.GetComponent<Furniture>();
                // Unlinking resets the first power image to the default sprite and clears its port
                // data and the item's link; the list itself is not emptied.
                itemfur.powerImages[0].sprite = Make2D.m_Instance.GetPowerImage()[0];
                itemfur.powerImages[0].GetComponent<FurniturePort>().portData = null;
                itemfur.itemData.portData = null;
            }
        }
    }
}
