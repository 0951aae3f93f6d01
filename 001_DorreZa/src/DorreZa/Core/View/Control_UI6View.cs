/*
 * Drives an on/off panel for one endpoint of one device, working with the UIControl_UI6View
 * component on the same GameObject. Init binds the On and Off toggles to onClickTabButton.
 * OpenViewData finds the device record and the endpoint. RegisterUpdateHandler draws the panel and
 * starts listening for MQTT UI messages. A click sends a DeviceControl request, and a successful
 * reply redraws the panel; a matching MQTT message redraws it too. OpenViewData must run before
 * RegisterUpdateHandler, because UpdateUI reads deviceData and portData.
 */
using UnityEngine;
using DorreZa.Core;
using DorreZa.Utils;
using DorreZa.Core.Model;
using DorreZa.Message;
using System;
using DorreZa.Net;
using DorreZa.Character;

namespace DorreZa.Core.View
{
    public class Control_UI6View : BaseView<Control_UI6View>
    {
        UIControl_UI6View mView;
        string deviceId;
        /// <summary>
        /// Device record looked up from DeviceAttr.DeviceData by deviceId; UpdateUI and
        /// DeviceControl read the gateway id, type, name and status from it.
        /// </summary>
        Device_childs deviceData;
        /// <summary>
        /// Endpoint shown by this panel; after OpenViewData it is the entry from deviceData.data
        /// whose ep matches the one passed in.
        /// </summary>
        Data portData;
        private CoroutineManager mCoroutineManager = new CoroutineManager();

        public Control_UI6View()
        {
        }

        #region implemented abstract members of BaseView

        public override ViewLayer layerType { get { return ViewLayer.BaseLayer; } }
        public override bool IsStatic { get { return false; } }
        public override bool IsFullUI { get { return false; } }
        public override bool isDestroy { get { return true; } }
        public override string url { get { return "Prefab/UI/3DControl/UI_6"; } }
        public override string viewName { get { return "UI_6"; } }
        public override bool isAssetbundle { get { return false; } }
        public override bool isLoadFromConfig { get { return false; } }
        public override ViewType viewType { get { return ViewType.NormalView; } }

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UIControl_UI6View>();
            // Indexes 1 and 2 bind the On and Off toggles to one shared handler, which tells them
            // apart by GameObject name.
            mView.SetTabButtonOnClick(1, onClickTabButton);
            mView.SetTabButtonOnClick(2, onClickTabButton);
        }

        protected override void HandleAfterOpenView()
        {
        }

        protected override void HandleBeforeCloseView()
        {
        }

        public override void RegisterUpdateHandler()
        {      
            // Draws once before listening, so the panel shows current data as soon as it opens;
            // this needs OpenViewData to have run first.
            UpdateUI();
            UIMessageManager.AddListener(UIMessageType.UI_Mqtt_3DControlUI, GetMsg_UI_Mqtt);
        }

        public override void CancelUpdateHandler()
        {
            // Removes the same handler that RegisterUpdateHandler added, so a closed view gets no
            // more MQTT redraws.
            UIMessageManager.RemoveListener(UIMessageType.UI_Mqtt_3DControlUI, GetMsg_UI_Mqtt);
        }

        public override void Update() {
            UpdateUI();
        }

        public override void Destroy() {
            base.Destroy();
        }

        public override void OpenViewData(Data _portData)
        {
            portData =  _portData;
            deviceId = portData.device_childId;
            deviceData = DeviceAttr.DeviceData[deviceId];
            // Replaces the passed-in endpoint with the device's own entry for the same ep. If
            // several entries match, the last one wins; if none match, the passed-in data is kept.
            for (int i = 0; i < deviceData.data.Count; i++)
            {
                if (portData.ep.Equals(deviceData.data[i].ep))
                {
                    portData = deviceData.data[i];
                }
            }
        }

        void UpdateUI() {
            
            string name = deviceData.deviceName;
            // Status "1" counts as online; any other value, including null, counts as offline.
            bool online = deviceData.status == "1" ? true : false;
            // An empty or null device name falls back to a name built from the device type.
            if (string.IsNullOrEmpty(name))
            {
                name = Singleton<GwView>.Instance.setTypeName(deviceData.deviceType);
            }
            // Decodes the endpoint state from the raw ep data for this device type; its bool part
            // decides which toggle is lit.
            Boolean isOpen = ControlUtils.GetEpData(deviceData.deviceType,portData.epData, portData.ep)._bool;
            string epValue = ControlUtils.GetEpData(deviceData.deviceType, portData.epData, portData.ep)._string;
            mView.UpdateUI(name, online, isOpen);
            
        }

        void onClickTabButton(GameObject go)
        {
            string goName = go.name;
            // Names other than ButtonOn and ButtonOff are ignored.
            switch (goName)
            {
                case "ButtonOn": 
                    DeviceControl(true);
                    break;
                case "ButtonOff":
                    DeviceControl(false);
                    break;
            }
        }

		void DeviceControl(bool isOpen) {
			string epvalue = string.Empty;
			// ControlUtils builds the on or off command from the gateway, device, type and
			// endpoint; the request then sends it along with the endpoint's type.
			if (isOpen) {
				epvalue = ControlUtils.GetButtonOnEpdata(deviceData.gwID, deviceId, deviceData.deviceType, portData.ep);
			} else {
				epvalue = ControlUtils.GetButtonOffEpdata(deviceData.gwID, deviceId, deviceData.deviceType, portData.ep);
			}
			new DeviceControl(deviceData.gwID, deviceId, deviceData.deviceType, portData.ep, portData.epType, epvalue)
			{
				// On success the panel is redrawn from the stored device data.
				successCallBack = delegate(bool backObj)
				{
					Update();
				},
				failedCallBack = delegate(webServiceErrorCode error)
				{

				}
			}.StartServiceDelegte();
		}

        void GetMsg_UI_Mqtt(MobaMessage msg)
        {
            if (msg != null)
            {
                // Param is cast to string and compared as the id of the device that changed.
                string msgDeviceId = (string)msg.Param;
                if (msgDeviceId.Equals(deviceId))
                {
                    // Redraws only when the device's data holds an entry with this panel's ep;
                    // Update runs once for each such entry.
                    for (int i = 0; i < deviceData.data.Count; i++)
                    {
                        if (deviceData.data[i].ep == portData.ep)
                        {
                            Update();
                        }
                    }
                }
            }
        }
        #endregion
    }
}
