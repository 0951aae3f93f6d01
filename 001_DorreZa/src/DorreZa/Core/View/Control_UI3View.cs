/*
 * Drives a light panel for one device endpoint, with an on/off button, a colour-cycle button and a
 * colour surface that the user drags across. OpenViewData selects the device record and endpoint
 * entry, and Init wires the controls. Both must come before RegisterUpdateHandler, because
 * UpdateUI reads them. UpdateUI works out the two button states from the endpoint's show-type
 * string and runs again after command replies and on MQTT messages for this device. While the
 * colour surface is held, a per-frame coroutine samples the texture colour under the pointer, and
 * the release sends the last colour sampled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Net;
using DorreZa.Message;
using DorreZa.Utils;
using DorreZa.Character;

namespace DorreZa.Core.View {
    public class Control_UI3View : BaseView<Control_UI3View> {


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
                return "Prefab/UI/3DControl/UI_3";
            }
        }


        public override string viewName {
            get {
                return "UI_3";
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


        private UIControl_UI3View mView;
        private string deviceId;
        private Device_childs deviceData;
        private Data portData;
        private CoroutineManager mCoroutineManager = new CoroutineManager();

        protected override void Init() {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UIControl_UI3View>();
            // Both buttons go to one handler, which tells them apart by GameObject name.
            mView.SetTabButtonOnClick(1,onClickTabButton);
            mView.SetTabButtonOnClick(2,onClickTabButton);

            // Receives true when the colour surface is pressed and false when it is released.
            mView.SetButtonOnPress(onPressButton);

        }


        protected override void HandleAfterOpenView() {

        }


        protected override void HandleBeforeCloseView() {
        }


        public override void RegisterUpdateHandler() {
            // Shows current data first, then listens for MQTT updates; CancelUpdateHandler removes
            // the same listener.
            UpdateUI();

            UIMessageManager.AddListener(UIMessageType.UI_Mqtt_3DControlUI, GetMsg_UI_Mqtt);
        }


        public override void CancelUpdateHandler() {
            UIMessageManager.RemoveListener(UIMessageType.UI_Mqtt_3DControlUI, GetMsg_UI_Mqtt); 
        }

        /// <summary>
        /// Command callbacks and the MQTT handler redraw through here.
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

            // Replaces the given entry with the record's entry for the same endpoint; the last
            // match wins, and with no match the passed data stays.
            for (int i = 0; i < deviceData.data.Count; i++)
            {
                if (portData.ep.Equals(deviceData.data[i].ep))
                {
                    portData = deviceData.data[i];
                }
            }
        }

        private void UpdateUI() {
            string _name = deviceData.deviceName;
            // Online only when status is exactly "1".
            bool _status  = deviceData.status == "1" ? true : false;
            
            if (string.IsNullOrEmpty(_name))
                _name = Singleton<GwView>.Instance.setTypeName(deviceData.deviceType);

            //显示开关
            ResolveEpData epData = ControlUtils.GetEpData(deviceData.deviceType, portData.epData, portData.ep);
            
            // The show type decides how the endpoint's boolean is read. With "1" or "2" it is the
            // on/off state and colour cycling shows off. With "9" it is the colour-cycle state,
            // and on/off shows its opposite. Any other type clears both.
            string _showType = epData._string;
            bool _IO = false;
            bool _PWM = false;
            if (_showType.Equals("1"))
            {
                _IO = epData._bool;
                _PWM = false;

            }else if (_showType.Equals("9"))
            {
                // Type "9" with _bool true shows colour cycling on and the light button off.
                _PWM = epData._bool;
                _IO = !_PWM;
            }
            else if (_showType.Equals("2"))
            {
                _IO = epData._bool;
                _PWM = false;
            }else
            {
                _IO = false;
                _PWM = false;
            }
            mView.UpdateUI(_name, _status, _IO, _PWM);
        }

        private void onClickTabButton(GameObject go) {
            string _labelname = go.name;

            // Names other than these two buttons are ignored.
            switch (_labelname) {
                case "ButtonOnOff":

                    // The button shows the light's state (UpdateUI), so a click asks for the other
                    // one.
                    if (!mView.GetButtonOnOffState())
                    {
                        DeviceControl(true);
                    }else
                    {
                        DeviceControl(false);
                    }
                    break;
                case "ButtonXuanCai":
                    // Unlike ButtonOnOff, the button's state is passed on as read, not inverted.
                    if (mView.GetButtonXuancaiState())
                    {
                        DeviceControlXuancai(true);
                    }
                    else
                    {
                        DeviceControlXuancai(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets the on or off payload from ControlUtils, sends it, and redraws on success and on
        /// failure alike, so the button is drawn again from the endpoint data.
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
        /// Uses the same request path as DeviceControl; ControlUtils.SetChangeColor builds the
        /// payload from the flag.
        /// </summary>
        private void DeviceControlXuancai(bool isOpen)
        {
            string _epData = string.Empty;

            _epData = ControlUtils.SetChangeColor(isOpen);

            new DeviceControl(deviceData.gwID, deviceId, deviceData.deviceType, portData.ep, portData.epType, _epData) {
                successCallBack = delegate (bool backObj) {
                    this.Update();
                },
                failedCallBack = delegate (webServiceErrorCode error) {
                    this.Update();
                }
            }.StartServiceDelegte();
        }





        /// <summary>
        /// onPress keeps the sampling loop running; color holds the latest sampled colour until the
        /// release sends it.
        /// </summary>
        bool onPress;
        Color color;
        // Whether this press has picked a colour on the colour surface.
        bool picked;
        private void onPressButton(GameObject go, bool _onPress) {
            onPress = _onPress;

            if (onPress)
            {
                // Reset on every press, so a colour from an earlier press is never sent again.
                picked = false;
                mCoroutineManager.StartCoroutine(onPressBall(), true);

            }else if (picked)
            {
                // Sends the last colour picked while dragging; a press that picked none sends
                // nothing.
                string _epData = ControlUtils.SetChangeColor(color);

                new DeviceControl(deviceData.gwID, deviceId, deviceData.deviceType, portData.ep, portData.epType, _epData) {
                    successCallBack = delegate (bool backObj) {
                        this.Update();
                    },
                    failedCallBack = delegate (webServiceErrorCode error) {
                    }
                }.StartServiceDelegte();

                // Clears the view's press display once the colour has been sent.
                mView.OnPressState(false,new Color(),Vector2.zero);
            }
        }

        IEnumerator<WaitForEndOfFrame> onPressBall() {
            // Loops once per frame until the release clears onPress; frames where the left mouse
            // button is up sample nothing.
            while (onPress) {

                if (Input.GetMouseButton(0))
                {
                    Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);


                    RaycastHit hit;

                    // Only a hit on a collider tagged "shader" counts. Physics.Raycast reports the
                    // nearest hit, so any collider in front of the surface stops sampling.
                    if (Physics.Raycast(ray, out hit) && hit.collider.tag.Equals("shader"))
                    {
                        
                        Vector2 pos = new Vector2(hit.point.x, hit.point.y);

                        // The pixel is read at coordinates the view supplies, not at the hit
                        // point; pos is only passed to OnPressState.
                        int x = mView.GetPositonX();
                        int y = mView.GetPositonY();

                        Color _color = mView.tex.GetPixel(x , y);

                        mView.OnPressState(true, _color, pos);

                        // Overwritten on every frame that hits, so the release sends the last
                        // colour under the pointer.
                        color = _color;
                        picked = true;

                    }
                }

                yield return new WaitForEndOfFrame();
            }
        }


        /// <summary>
        /// mqtt 消息回调
        /// </summary>
        private void GetMsg_UI_Mqtt(MobaMessage msg) {
            if (msg != null) {
                // The message parameter carries the id of the device that changed.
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
