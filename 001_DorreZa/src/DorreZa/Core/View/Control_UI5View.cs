/*
 * Drives a keypad lock panel for one device endpoint: key presses build a password string, and the
 * lock button sends it to the device. OpenViewData selects the device record and endpoint entry
 * and must run before RegisterUpdateHandler, since UpdateUI reads them. UpdateUI enables the
 * panel's buttons only when the device is online and its endpoint flag is set, and shows the
 * endpoint's text as a tip; it runs again on MQTT messages for this device. The typed password
 * stays in passwordStr until a send succeeds, the clear key is pressed or the view is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Net;
using DorreZa.Message;
using DorreZa.Utils;
using DorreZa.Character;

namespace DorreZa.Core.View {
    public class Control_UI5View : BaseView<Control_UI5View> {


        /// <summary>
        /// 界面层级
        /// </summary>
        public override ViewLayer layerType {
            get {
                return ViewLayer.BaseLayer;
            }
        }

        public override bool IsStatic {
            get { return false; }
        }

        public override bool IsFullUI {
            get { return false; }
        }


        public override bool isDestroy {
            get {
                return true;
            }
        }
        public override string url {
            get {
                return "Prefab/UI/3DControl/UI_5";
            }
        }


        public override string viewName {
            get {
                return "UI_5";
            }
        }

        public override bool isAssetbundle {
            get {
                return false;
            }
        }

        public override bool isLoadFromConfig {
            get {
                return false;
            }
        }

        public override ViewType viewType {
            get {
                return ViewType.NormalView;
            }
        }


        private UIControl_UI5View mView;
        private string deviceId;
        private Device_childs deviceData;
        private Data portData;
        private CoroutineManager mCoroutineManager = new CoroutineManager();


        protected override void Init() {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UIControl_UI5View>();
            for(int i=0;i<12;i++)
            {
                mView.SetTabButtonOnClick(onClickTabButton);
            }
            // The lock button checks and sends the typed password.
            mView.SetLockButtonOnClick(onClickLockButton);


        }


        protected override void HandleAfterOpenView() {

        }


        protected override void HandleBeforeCloseView() {
        }


        /// <summary>
        /// Shows current data before listening for MQTT updates; CancelUpdateHandler removes the
        /// same listener.
        /// </summary>
        public override void RegisterUpdateHandler() {
            UpdateUI();

            UIMessageManager.AddListener(UIMessageType.UI_Mqtt_3DControlUI, GetMsg_UI_Mqtt);
        }


        public override void CancelUpdateHandler() {
            UIMessageManager.RemoveListener(UIMessageType.UI_Mqtt_3DControlUI, GetMsg_UI_Mqtt); 
        }

        public override void Update() {
            UpdateUI();
        }

        public override void Destroy() {
            // Drops any typed digits before the base teardown runs.
            passwordStr = string.Empty;
            base.Destroy();
        }


        public override void OpenViewData(Data _portData)
        {
            portData = _portData;
            deviceId = portData.device_childId;
            deviceData = DeviceAttr.DeviceData[deviceId];//设备data

            // Swaps in the record's entry for the same endpoint; the last match wins, and with no
            // match the passed data stays.
            for (int i = 0; i < deviceData.data.Count; i++)
            {
                if (portData.ep.Equals(deviceData.data[i].ep))
                {
                    portData = deviceData.data[i];
                }
            }
        }


        private void UpdateUI() {
            bool _status = deviceData.status == "1" ? true : false;



            //显示开关
            bool _ioDO = ControlUtils.GetEpData(deviceData.deviceType, portData.epData, portData.ep)._bool;

            string tipsText = ControlUtils.GetEpData(deviceData.deviceType, portData.epData, portData.ep)._string;
           
            // Buttons are enabled only when status is "1" and the endpoint flag is true; an
            // offline device always gets them disabled.
            if (_status)
                mView.SetButtonEnable(_ioDO);
            else
                mView.SetButtonEnable(false);

            
            mView.SetTipsText(tipsText);
        }


        /// <summary>
        /// The password typed so far; only the keypad, a successful send and Destroy change it.
        /// </summary>
        string passwordStr = string.Empty;
        private void onClickTabButton(GameObject go) {
            string _labelname = go.name;

            // The key named "11" clears everything, "12" deletes the last character (nothing when
            // empty), and any other key's name is appended. Pressing 1, 2, 3, then 12 leaves "12".
            if(_labelname.Equals("11"))
            {
                passwordStr = string.Empty;
            }
            else if (_labelname.Equals("12"))
            {
                if(passwordStr.Length>0)
                passwordStr = passwordStr.Remove(passwordStr.Length - 1);

            }else
            {
                passwordStr += _labelname;
            }

            // The display is redrawn after every key.
            mView.SetPasswordText(passwordStr);
        }

        private void onClickLockButton(GameObject go)
        {
            // An empty password only shows a tip and sends nothing.
            if(passwordStr.Equals(string.Empty))
            {
                Singleton<TipView>.Instance.Show("密码不能为空！",2);
                return;
            }
                

            // Accepts 4 to 9 characters, so the length fits in the single digit sent after the
            // "9".
            if(passwordStr.Length<4|| passwordStr.Length>9)
            {
                Singleton<TipView>.Instance.Show("密码长度4-9位！！", 2);
                return;
            }
               

            // "1234" becomes "941234".
            string _epData = string.Format("9{0}{1}",passwordStr.Length, passwordStr);
            new DeviceControl(deviceData.gwID, deviceId, deviceData.deviceType, portData.ep, portData.epType, _epData) {
                // Only success clears the password; after a failure it stays typed for another
                // try.
                successCallBack = delegate (bool backObj) {
                    this.passwordStr = string.Empty;
                    mView.SetPasswordText(string.Empty);
                },
                failedCallBack = delegate (webServiceErrorCode error) {
                }
            }.StartServiceDelegte();
        }

        /// <summary>
        /// mqtt 消息回调
        /// </summary>
        private void GetMsg_UI_Mqtt(MobaMessage msg) {
            // The message parameter carries the id of the device that changed.
            if (msg != null) {
                string _deviceId = (string)msg.Param;
                // Redraws once for each record entry whose ep matches this panel's endpoint.
                if (_deviceId.Equals(deviceId)) {
                    //ep 遍历
                    for (int i = 0; i < deviceData.data.Count; i++) {
                        if (deviceData.data[i].ep == portData.ep) {
                            Update();
                        }
                    }

                }
            }
        }

    }
}
