/*
 * Drives a control panel for one endpoint of one device: it shows the device name, online status,
 * an on/off state and a 0-100 level, and sends commands back to the device. OpenViewData picks the
 * device record and the matching endpoint entry, and Init wires the panel's controls. Both must
 * have run before RegisterUpdateHandler, since UpdateUI reads mView, deviceData and portData.
 * UpdateUI redraws the panel from the endpoint data and runs again after each command reply and
 * each MQTT message naming this device. The level is set by dragging a dial: a per-frame coroutine
 * tracks the pointer while the dial is held, and the release sends the chosen value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Net;
using DorreZa.Message;
using DorreZa.Utils;
using DorreZa.Character;

namespace DorreZa.Core.View {
    public class Control_UI2View : BaseView<Control_UI2View> {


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
                return "Prefab/UI/3DControl/UI_2";
            }
        }


        public override string viewName {
            get {
                return "UI_2";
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


        /// <summary>
        /// Panel component on the same GameObject, fetched in Init; the three fields below are
        /// filled by OpenViewData.
        /// </summary>
        private UIControl_UI2View mView;
        private string deviceId;
        private Device_childs deviceData;
        private Data portData;
        /// <summary>
        /// Runs the dial-tracking coroutine that each press starts.
        /// </summary>
        private CoroutineManager mCoroutineManager = new CoroutineManager();

        protected override void Init() {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UIControl_UI2View>();
            // Tab buttons 1 and 2 share one handler, which tells them apart by GameObject name.
            mView.SetTabButtonOnClick(1,onClickTabButton);
            mView.SetTabButtonOnClick(2,onClickTabButton);

            // Called with true when the dial is pressed and false when it is released.
            mView.SetButtonOnPress(onPressButton);

        }



        protected override void HandleAfterOpenView() {

        }


        protected override void HandleBeforeCloseView() {
        }


        /// <summary>
        /// Redraws once before subscribing, so the panel shows current data without waiting for a
        /// message; CancelUpdateHandler removes the same handler.
        /// </summary>
        public override void RegisterUpdateHandler() {
            UpdateUI();

            UIMessageManager.AddListener(UIMessageType.UI_Mqtt_3DControlUI, GetMsg_UI_Mqtt);
        }


        public override void CancelUpdateHandler() {
            UIMessageManager.RemoveListener(UIMessageType.UI_Mqtt_3DControlUI, GetMsg_UI_Mqtt); 
        }

        /// <summary>
        /// Command callbacks and the MQTT handler also call this, so every redraw goes through
        /// UpdateUI.
        /// </summary>
        public override void Update() {
            UpdateUI();
        }

        public override void Destroy() {
            base.Destroy();
        }


        public override void OpenViewData(Data _portData)
        {
            portData = _portData;
            deviceId = portData.device_childId;
            deviceData = DeviceAttr.DeviceData[deviceId];//设备data

            // Swaps in the device record's entry for the same endpoint; if several entries match,
            // the last one wins, and if none matches, the passed-in data is kept.
            for (int i = 0; i < deviceData.data.Count; i++)
            {
                if (portData.ep.Equals(deviceData.data[i].ep))
                {
                    portData = deviceData.data[i];
                }
            }
        }


        /// <summary>
        /// onPress stays true while the dial is held, and clearing it ends the tracking loop;
        /// percent keeps the dial position on a 0-1 scale between redraws.
        /// </summary>
        bool onPress;
        float percent;

        private void UpdateUI() {
            string _name = deviceData.deviceName;
            // Only the status string "1" counts as online.
            bool _status  = deviceData.status == "1" ? true : false;
            
            // Falls back to a name derived from the device type when the record has none.
            if (string.IsNullOrEmpty(_name))
                _name = Singleton<GwView>.Instance.setTypeName(deviceData.deviceType);

          

            //显示开关
            bool _ioDO = ControlUtils.GetEpData(deviceData.deviceType, portData.epData, portData.ep)._bool;
            //亮度大小
                percent = ControlUtils.GetEpData(deviceData.deviceType, portData.epData, portData.ep)._value*100;
           
            // Here percent is on the 0-100 scale, the endpoint value times 100: 0.4 shows as 40.
            mView.UpdateUI(_name, _status,_ioDO, percent);
            // Back on the dial's 0-1 scale that dragging sets and the release reads (1 - percent / 100); the half step makes
            // the release's floor give the percent shown.
            percent = (100.5f - percent) / 100;
        }

        private void onClickTabButton(GameObject go) {
            string _labelname = go.name;

            // Names other than ButtonOn and ButtonOff do nothing.
            switch (_labelname) {
                case "ButtonOn":
                    DeviceControl(true);
                    break;
                case "ButtonOff":
                    DeviceControl(false);
                    break;
            }
        }

        /// <summary>
        /// Gets the on or off payload from ControlUtils, sends it, and redraws the panel whether
        /// the request succeeds or fails.
        /// </summary>
        private void DeviceControl(bool isOpen) {

            string _epData = string.Empty;

            if (isOpen)  //如果打开
            {
                _epData = ControlUtils.GetButtonOnEpdata(deviceData.gwID, deviceId, deviceData.deviceType, portData.ep);
            }
            else //如果关闭
            {
                _epData = ControlUtils.GetButtonOffEpdata(deviceData.gwID, deviceId, deviceData.deviceType, portData.ep);
            }
            new DeviceControl(deviceData.gwID, deviceId, deviceData.deviceType, portData.ep, portData.epType, _epData) {
                successCallBack = delegate(bool backObj) {
                    this.Update();
                },
                failedCallBack = delegate(webServiceErrorCode error) {
                    this.Update();
                }
            }.StartServiceDelegte();
        }




        /// <summary>
        /// A press starts tracking, and a release sends the level as a plain integer string. On
        /// failure nothing is redrawn, so the dial stays where it was dragged.
        /// </summary>
        private void onPressButton(GameObject go, bool _onPress) {
            onPress = _onPress;

            if (onPress)
            {
                mCoroutineManager.StartCoroutine(onPressBall(), true);

            }else
            {
                // Turns the 0-1 dial value into the sent level. A drag to 30° gives 30/90 ≈ 0.333,
                // floor(33.3) = 33, so 67 is sent; 0° sends 100 and 90° sends 0.
                int angle = 100 - Mathf.FloorToInt(percent * 100);

                new DeviceControl(deviceData.gwID, deviceId, deviceData.deviceType, portData.ep, portData.epType, angle.ToString()) {
                    successCallBack = delegate (bool backObj) {
                        this.Update();
                    },
                    failedCallBack = delegate (webServiceErrorCode error) {
                    }
                }.StartServiceDelegte();
            }
        }

        /// <summary>
        /// Each pass yields a WaitForEndOfFrame, so this runs once per frame until the release
        /// clears onPress.
        /// </summary>
        IEnumerator<WaitForEndOfFrame> onPressBall() {
            while (onPress) {
                // Pointer position in world space through the UI camera, then taken relative to
                // the dial's centre.
                Vector3 hitPosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);

                Vector3 pespectBallCenterPosition = new Vector3(hitPosition.x - mView.GetBallCenter().transform.position.x,
                                                                hitPosition.y - mView.GetBallCenter().transform.position.y,
                                                                hitPosition.z - mView.GetBallCenter().transform.position.z);


                // Angle from a reference vector pointing almost straight up to the pointer's
                // offset, truncated to whole degrees.
                int Ang = (int)LannotecUtils.AngleBetween(new Vector2(0, 0.001f), new Vector2(pespectBallCenterPosition.x, pespectBallCenterPosition.y));

                // Only angles from 0 to 90 inclusive move the dial; outside that quarter, the dial
                // and percent keep their last values.
                if (Ang >= 0 && Ang <= 90)
                {

                    mView.GetBallCenter().transform.localEulerAngles = new Vector3(0,0,Ang);

                    // 45° gives 0.5.
                    percent = Ang /90.0f;

                    mView.SetPercent(percent);


                }


                yield return new WaitForEndOfFrame();
            }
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
