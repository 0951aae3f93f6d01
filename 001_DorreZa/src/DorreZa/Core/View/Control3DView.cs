/*
 * Full-screen 3D control panel that hosts a device-specific sub-view. Show closes any previous
 * sub-view and this view, reopens it, and looks up the device by id in DeviceAttr.DeviceData. It
 * then builds the device's view from its type, passes it the port data, and inserts it as a tab. A
 * short coroutine then re-enables ray casting on Make3D, and CancelUpdateHandler stops that
 * coroutine if it is still pending.
 */
using System.Collections;
using System.Collections.Generic;
using DorreZa.Core;
using UnityEngine;
using DorreZa.Character;
using DorreZa.Net;
using DorreZa.Utils;

namespace DorreZa.Core.View
{
    //3D控制界面
    public class Control3DView : BaseView<Control3DView>
    {

        //界面UI
        private UIControl3DView mView;

        public override ViewLayer layerType
        {
            get { return ViewLayer.BaseLayer; }
        }

        public override bool IsStatic
        {
            get { return false;}
        }

        public override bool IsFullUI
        {
            get { return true; }
        }

        public override bool isDestroy
        {
            get
            {
                return false;
            }
        }

        public override string url
        {
            get { return "Prefab/UI/3DControl/Control3DView"; }
        }

        public override string viewName
        {
            get { return "Control3DView"; }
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

        protected override void Init()//此方法是View接口定的函数
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            // mView is cached here, so Show relies on Init having run first.
            mView = gameObject.GetComponent<UIControl3DView>();
        }

        protected override void HandleAfterOpenView()
        {
           
        }

        protected override void HandleBeforeCloseView()
        {
            
        }

        public override void RegisterUpdateHandler()
        {
            
        }

        public override void CancelUpdateHandler()
        {
            // task stays null until Show has run, so cancelling before then does nothing.
            if (task != null)
            {
                mCoroutineManager.StopCoroutine(task);
            }
        }

        public override void Update()
        {

        }

        public override void Destroy()
        {
            base.Destroy();
        }


        private string deviceId;
        private Net.Device_childs deviceData;
        private Net.Data portData;
        IView view;
        /// <summary>
        /// 展示数据,打开界面挂载具体脚本
        /// </summary>
        /// <param name="_portData"></param>
        public void Show(Net.Data _portData)
        {
            // Closing first ensures that the previous device view is shut before a new one is
            // opened.
            CloseIView();
            this.OpenView();
            this.portData = _portData;
            this.deviceId = portData.device_childId;
            // The indexer throws if the device id was never added through
            // DeviceAttr.UpdateDeviceData.
            this.deviceData = DeviceAttr.DeviceData [deviceId];
            
			
			view = ControlUtils.GetDeviceIView (deviceData.deviceType);
            view.OpenViewData(portData);
            view.OpenView();

            mView.InsertTab(view.transform);
			// Keeps the handle so CancelUpdateHandler can stop the delayed ray re-enable.
			task = mCoroutineManager.StartCoroutine (CanRay (), true);
        }
			
		Task task;
		CoroutineManager mCoroutineManager = new CoroutineManager ();
		public IEnumerator CanRay()
		{
			// Ray casting is turned back on only after a 0.2 second delay.
			yield return new WaitForSeconds (0.2f);
			Make3D.m_Instance.StopRay = false;
		}
        public void CloseIView()
        {
            if (view != null)
            {
                // The sub-view is closed before this view itself closes.
                view.CloseView(true);
            }
            CloseView(true);
        }
    }
}
