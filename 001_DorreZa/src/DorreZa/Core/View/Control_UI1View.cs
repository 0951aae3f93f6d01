/*
 * Shows one endpoint of one device in a small control panel and lets the user switch it on or off.
 * OpenViewData picks the device record from DeviceAttr.DeviceData and its entry for the endpoint.
 * RegisterUpdateHandler draws the panel at once and subscribes to the MQTT update message, and
 * CancelUpdateHandler removes that subscription. ControlUtils.GetEpData decodes the endpoint
 * string into the on/off state shown. A button press builds a command with ControlUtils, sends it
 * through DeviceControl and redraws on success. OpenViewData has to run before registration or
 * Update, because drawing reads the device and endpoint that it sets.
 */
using System;
using UnityEngine;
using DorreZa.Character;
using DorreZa;
using DorreZa.Net;
using DorreZa.Message;
using DorreZa.Utils;

namespace DorreZa.Core.View
{
    public class Control_UI1View:BaseView<Control_UI1View>
    {
        /// <summary>
        /// UI component on this view's GameObject, fetched in Init; every redraw and button hookup
        /// goes through it.
        /// </summary>
        private UIControl_UI1View mView;
        private string deviceId;
        /// <summary>
        /// Device record taken from DeviceAttr.DeviceData; each redraw, whether after a command or
        /// an MQTT message, reads this record rather than a copy.
        /// </summary>
        private Device_childs deviceData;
        /// <summary>
        /// After OpenViewData, this holds the device's own entry for the endpoint when one matches,
        /// not the object that was passed in.
        /// </summary>
        private Data portData;
        private CoroutineManager mCoroutineManager = new CoroutineManager();

        public Control_UI1View()
            : base()
        {

        }
        public override ViewLayer layerType
        {
            get { return ViewLayer.BaseLayer; }
        }

        public override bool IsStatic
        {
            get { return false; }
        }

        public override bool IsFullUI
        {
            get { return false; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        public override string url
        {
            get { return "Prefab/UI/3DControl/UI_1"; }
        }

        public override string viewName
        {
            get { return "UI_1"; }
        }
        public override bool isAssetbundle
        {
            get { return false; }
        }

        public override bool isLoadFromConfig
        {
            get { return false; }
        }

        public override ViewType viewType
        {
            get { return ViewType.NormalView; }
        }

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UIControl_UI1View>();
            // Tabs 1 and 2 share one handler, which tells them apart by the clicked GameObject's
            // name.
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
            // Draws the current state before listening, so the panel is filled even if no MQTT
            // message arrives.
            UpdateUI();
            UIMessageManager.AddListener(UIMessageType.UI_Mqtt_3DControlUI, GetMsg_UI_Mqtt);
        }

        public override void CancelUpdateHandler()
        {
            UIMessageManager.RemoveListener(UIMessageType.UI_Mqtt_3DControlUI, GetMsg_UI_Mqtt);
        }
        public override void Update()
        {
            UpdateUI();
        }
            
        public override void Destroy()
        {
            base.Destroy();
        }

        public override void OpenViewData(Data _portData)
        {
            portData = _portData;
            deviceId = portData.device_childId;
            // device_childId from the passed entry is the key; deviceId keeps it for command
            // building and for filtering MQTT messages.
            deviceData = DeviceAttr.DeviceData[deviceId];

            // Swaps the passed entry for the device's own entry with the same ep. If several
            // entries match, the last one wins; if none match, the passed entry is kept.
            for (int a= 0; a<deviceData.data.Count;a++){
                if(portData.ep.Equals(deviceData.data[a].ep)) {
                    portData = deviceData.data[a];
                }
            }
        }


        private void UpdateUI()
        {
            string deviceName = deviceData.deviceName;
            // Only the exact string "1" counts as online; any other value, including null, shows
            // offline.
            bool _deviceStatus = (deviceData.status == "1") ? true : false;
            if (string.IsNullOrEmpty(deviceName))
            {
                // An empty or null name falls back to a name derived from the device type.
                deviceName = Singleton<GwView>.Instance.setTypeName(deviceData.deviceType);
            }

            // The highlighted state is the decoded on/off flag for this endpoint's current data.
            bool isSelect = ControlUtils.GetEpData(deviceData.deviceType, portData.epData, portData.ep)._bool;
            mView.UpdateUI(deviceName, _deviceStatus, isSelect);
        }

        void onClickTabButton(GameObject go)
        {
            string keyName = go.name;

            // Names other than ButtonOn and ButtonOff are ignored and send nothing.
            switch (keyName)
            {
                case "ButtonOn":
                    DeviceControl(true);
                    break;
                case "ButtonOff":
                    DeviceControl(false);
                    break;
            }
        }

        private void DeviceControl(bool isOpen)
        {
            // Stays empty when ControlUtils has no command for this type; the request is still
            // built and started with the empty string.
            string _epData = string.Empty;
            if (isOpen)
            {
                _epData = ControlUtils.GetButtonOnEpdata(deviceData.gwID, deviceId, deviceData.deviceType, portData.ep);
            }
            else
            {
                _epData = ControlUtils.GetButtonOffEpdata(deviceData.gwID, deviceId, deviceData.deviceType, portData.ep);
            }

            DeviceControl device = new DeviceControl(deviceData.gwID, deviceId, deviceData.deviceType, portData.ep, portData.epType, _epData);
            // Success only redraws from deviceData, so the panel shows whatever the shared record
            // holds at that moment.
            device.successCallBack = delegate(bool backObj) {
                this.Update();
            };

            device.failedCallBack = delegate(webServiceErrorCode error) {
            };
            device.StartServiceDelegte();
        }

        void GetMsg_UI_Mqtt( MobaMessage msg)
        {
            if( msg != null){

                // Param is cast to string; if it is null, id.Equals throws NullReferenceException,
                // and a Param of another type throws InvalidCastException.
                string id = (string)msg.Param;
                if(id.Equals(deviceId))
                {
                    // Redraws once per entry of the device whose ep matches, so a device that
                    // lists the same ep twice redraws twice.
                    for (int i=0;i<deviceData.data.Count;i++)
                    {
                        if (deviceData.data[i].ep == portData.ep)
                        {
                            this.Update();
                        }
                    }
                }

            }

        }
    }
}
