/*
 * Drives a light panel with dimming and colour temperature for one device endpoint: on/off
 * buttons, a brightness dial dragged through a quarter turn, and a colour-temperature slider.
 * OpenViewData picks the device record and endpoint entry, and Init wires the controls; both must
 * run before RegisterUpdateHandler, because UpdateUI reads them. UpdateUI shows brightness and
 * temperature as 0-100 percentages from the endpoint data. It then leaves liangduPercent on the
 * dial's 0-1 scale for the drag code. Releasing the dial sends a 0-255 value after "2", and
 * releasing the slider sends a 0-510 value after "1", each padded to at least three digits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Net;
using DorreZa.Message;
using DorreZa.Utils;
using DorreZa.Character;

namespace DorreZa.Core.View {
    public class Control_UI4View : BaseView<Control_UI4View> {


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
                return "Prefab/UI/3DControl/UI_4";
            }
        }


        public override string viewName {
            get {
                return "UI_4";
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


        private UIControl_UI4View mView;
        private string deviceId;
        private Device_childs deviceData;
        private Data portData;
        private CoroutineManager mCoroutineManager = new CoroutineManager();

        protected override void Init() {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UIControl_UI4View>();
            // Both tab buttons share one handler, which tells them apart by GameObject name.
            mView.SetTabButtonOnClick(1, onClickTabButton);
            mView.SetTabButtonOnClick(2, onClickTabButton);

            mView.SetButtonOnPress(onPressButton);

            // Slider press and release both arrive here; only the release sends.
            mView.SetSliderOnPress(onPressSlider);
        }

        protected override void HandleAfterOpenView() {

        }


        protected override void HandleBeforeCloseView() {
        }


        public override void RegisterUpdateHandler() {
            // Shows current data before listening for MQTT updates; CancelUpdateHandler removes
            // the same listener.
            UpdateUI();

            UIMessageManager.AddListener(UIMessageType.UI_Mqtt_3DControlUI, GetMsg_UI_Mqtt);
        }


        public override void CancelUpdateHandler() {
            UIMessageManager.RemoveListener(UIMessageType.UI_Mqtt_3DControlUI, GetMsg_UI_Mqtt); 
        }

        /// <summary>
        /// All redraws, including those after command replies and MQTT messages, go through here.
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

        /// <summary>
        /// liangduPercent holds the brightness dial position on a 0-1 scale except inside UpdateUI;
        /// sewenPercent is the temperature percentage last shown.
        /// </summary>
        float liangduPercent,sewenPercent;

        private void UpdateUI() {
            string _name = deviceData.deviceName;
            // Only the status string "1" counts as online.
            bool _status = deviceData.status == "1" ? true : false;

            if (string.IsNullOrEmpty(_name))
                _name = Singleton<GwView>.Instance.setTypeName(deviceData.deviceType);



            //显示开关
            bool _ioDO = ControlUtils.GetEpData(deviceData.deviceType, portData.epData, portData.ep)._bool;
            //亮度大小

            liangduPercent = ControlUtils.GetEpData(deviceData.deviceType, portData.epData, portData.ep)._value * 100;
                //获取色温大小
            sewenPercent = ControlUtils.GetEpData(deviceData.deviceType,portData.epData,portData.ep)._color.b;
            //百分比量转换0---1 则 1---0
            sewenPercent = Mathf.InverseLerp(1, 0, sewenPercent) * 100;
            // Colour temperature comes from the blue channel, inverted and rounded. b = 0.25 gives
            // InverseLerp 0.75, so 75; b = 1 gives 0 and b = 0 gives 100.
            sewenPercent = Mathf.RoundToInt(sewenPercent);

            // Brightness is the endpoint value times 100, so 0.6 shows as 60.
            mView.UpdateUI(_name, _status, _ioDO, liangduPercent,sewenPercent);
            // Back on the dial's 0-1 scale that dragging sets and the release reads (1 - percent / 100); the half step makes
            // the release's floor give the rounded percent shown.
            liangduPercent = (100.5f - liangduPercent) / 100;
        }

        private void onClickTabButton(GameObject go) {
            string _labelname = go.name;

            switch (_labelname) {
                // Names other than ButtonOn and ButtonOff do nothing.
                case "ButtonOn":
                    DeviceControl(true);
                    break;
                case "ButtonOff":
                    DeviceControl(false);
                    break;
            }
        }

        /// <summary>
        /// Gets the on or off payload from ControlUtils, sends it, and redraws whether the request
        /// succeeds or fails.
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
        /// A press starts tracking and a release sends the brightness. On failure nothing is
        /// redrawn, so the dial stays where it was dragged.
        /// </summary>
        private void onPressButton(GameObject go, bool _onPress) {
            onPress = _onPress;

            if (onPress)
            {
                mCoroutineManager.StartCoroutine(onPressBall(), true);

            }else
            {
                // liangduPercent is on the dial's 0-1 scale (dragging and UpdateUI set it): 0.25
                // gives 75.
                int angle = 100 - Mathf.FloorToInt(liangduPercent * 100);

                // Scales the 0-100 level to 0-255 and pads it to three digits after "2". 75 gives
                // 191.25, rounded to 191, so "2191"; 100 sends "2255" and 0 sends "2000".
                int value = Mathf.RoundToInt(((float)angle) / 100 * 255);
                string _epData = "2"+string.Format("{0:000}",value);

                new DeviceControl(deviceData.gwID, deviceId, deviceData.deviceType, portData.ep, portData.epType, _epData) {
                    successCallBack = delegate (bool backObj) {
                        this.Update();
                    },
                    failedCallBack = delegate (webServiceErrorCode error) {
                    }
                }.StartServiceDelegte();
            }
        }

        /// <summary>
        /// True while the brightness dial is held; the release clears it, which ends onPressBall.
        /// </summary>
        bool onPress;

        private void onPressSlider(GameObject go,bool _onPress) {

            // Nothing happens when the slider is pressed.
            if (_onPress)
            {
               
                
            }else
            {

                int angle = mView.GetSewenPercent();


                // Scales the slider's 0-100 reading to 0-510 behind a "1". 50 gives "1255", 100
                // gives "1510", and 1 gives 5.1, rounded to 5, so "1005".
                int value = Mathf.RoundToInt(((float)angle) / 100 * 255 * 2);

                string _epData = "1" + value.ToString("000");
              

                new DeviceControl(deviceData.gwID, deviceId, deviceData.deviceType, portData.ep, portData.epType, _epData) {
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
                Vector3 hitPosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);

                Vector3 pespectBallCenterPosition = new Vector3(hitPosition.x - mView.GetBallCenter().transform.position.x,
                                                                hitPosition.y - mView.GetBallCenter().transform.position.y,
                                                                hitPosition.z - mView.GetBallCenter().transform.position.z);


                int Ang = (int)LannotecUtils.AngleBetween(new Vector2(0, 0.001f), new Vector2(pespectBallCenterPosition.x, pespectBallCenterPosition.y));

                // Only angles from 0 to 90 move the dial. 45° gives 0.5, which the release turns
                // into level 50; 127.5 then rounds to 128, so "2128" is sent.
                if (Ang >= 0 && Ang <= 90)
                {

                    mView.GetBallCenter().transform.localEulerAngles = new Vector3(0,0,Ang);

                    liangduPercent = Ang /90.0f;

                    mView.SetPercent(liangduPercent);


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
