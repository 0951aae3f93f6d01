/*
 * Hosts a two-tab panel: tab 1 embeds the FurnitureView singleton and tab 2 the GwView singleton,
 * which opens only when gateways are listed. OpenTab closes the previously hosted view, opens the
 * chosen one and inserts its transform into this panel, recording it in view, onclickIndex and
 * type. type remembers which tab to reopen: create-furniture and create-device messages set it to
 * 1 or 2, and closing sets it to 0. Update, run from RegisterUpdateHandler, reopens tab 2 only
 * when type is 2 and tab 1 otherwise. The first Update after Init always opens tab 1.
 */
using UnityEngine;
using DorreZa.Message;

namespace DorreZa.Core.View
{
    public class DeviceView : BaseView<DeviceView>
    {
        private UIDeviceView mView;
        /// <summary>
        /// The tab currently shown. OpenTab ignores a request for this index, so it is reset to 0
        /// in CancelUpdateHandler and Destroy to let the next open go through.
        /// </summary>
        private int onclickIndex;
        /// <summary>
        /// The embedded view. It is closed before another tab replaces it and when this panel
        /// closes.
        /// </summary>
        private IView view;
        /// <summary>
        /// 0 for none, 1 for the furniture tab, 2 for the gateway tab; the create messages also
        /// change it.
        /// </summary>
        private int type;
        private bool isFirst;
        private CoroutineManager mCoroutineManager = new CoroutineManager();
        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.MiddleLayer;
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
                return "Prefab/UI/Scene/DeviceView";
            }
        }

        public override string viewName
        {
            get
            {
                return "DeviceView";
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

            mView = gameObject.GetComponent<UIDeviceView>();
            mView.SetTabButtonOnClick(1, onClickTabButton);
            mView.SetTabButtonOnClick(2, onClickTabButton);
            mView.SetCloseButtonOnClick(onClickCloseButton);
            isFirst = true;
        }

        protected override void HandleAfterOpenView()
        {

        }

        protected override void HandleBeforeCloseView()
        {

        }

        public override void RegisterUpdateHandler()
        {
            UIMessageManager.AddListener(UIMessageType.UI_Create_Furniture_OnClick, GetMsg_UI_Create_Furniture);
            UIMessageManager.AddListener(UIMessageType.UI_Create_Furniture_OnPress, GetMsg_UI_Create_Furniture);
            UIMessageManager.AddListener(UIMessageType.UI_Create_Device_OnClick, GetMsg_UI_Create_Device);
            UIMessageManager.AddListener(UIMessageType.UI_Create_Device_OnPress, GetMsg_UI_Create_Device);
            // Opens a tab right after registration, chosen from type.
            Update();
        }

        public override void CancelUpdateHandler()
        {
            onclickIndex = 0;
        }

        public override void Update()
        {
            if (isFirst)
            {
                type = 0;
                isFirst = false;
                OpenTab(1);
            }
            else
                OpenTab(type = type == 2 ? 2 : 1);
        }

        public override void Destroy()
        {
            UIMessageManager.RemoveListener(UIMessageType.UI_Create_Furniture_OnClick, GetMsg_UI_Create_Furniture);
            UIMessageManager.RemoveListener(UIMessageType.UI_Create_Furniture_OnPress, GetMsg_UI_Create_Furniture);
            UIMessageManager.RemoveListener(UIMessageType.UI_Create_Device_OnClick, GetMsg_UI_Create_Device);
            UIMessageManager.RemoveListener(UIMessageType.UI_Create_Device_OnPress, GetMsg_UI_Create_Device);
            onclickIndex = 0;
            base.Destroy();
        }

        public void StartTweenAlpha(EventDelegate.Callback callback = null)
        {
            mView.StartTweenAlpha(callback);
        }

        public void EndTweenAlpha(EventDelegate.Callback callback = null)
        {
            mView.EndTweenAlpha(callback);
        }

        private void onClickTabButton(GameObject go)
        {
            // Tab buttons must be named "1" or "2".
            int index = int.Parse(go.name);
            OpenTab(index);
        }


        private void OpenTab(int index)
        {
            if (onclickIndex == index)
            {
                return;
            }

            switch (index)
            {
                case 1:
                    // If type already says 1, the hosted view is left open, e.g. when a
                    // create-furniture message set type before this call.
                    if (type != 1 && view != null)
                    {
                        view.CloseView(true);
                    }
                    Singleton<FurnitureView>.Instance.OpenView();
                    view = Singleton<FurnitureView>.Instance;
                    mView.InsertTab(view.transform);
                    onclickIndex = 1;
                    type = 1;
                    break;
                case 2:
                    // With no gateways listed, the tab stays as it was and a tip is shown for 2
                    // seconds.
                    if (Singleton<GwView>.Instance.GwDataList != null && Singleton<GwView>.Instance.GwDataList.Count > 0)
                    {
                        if (type != 2 && view != null)
                        {
                            view.CloseView(true);
                        }
                        Singleton<GwView>.Instance.OpenView();
                        view = Singleton<GwView>.Instance;
                        mView.InsertTab(view.transform);
                        onclickIndex = 2;
                        type = 2;
                    }
                    else
                    {
                        Singleton<TipView>.Instance.Show("未检测到有网关！请到我的账号里绑定网关！", 2.0f);
                    }
                    break;
            }
        }

        private void GetMsg_UI_Create_Furniture(MobaMessage msg)
        {
            if (msg != null)
            {
                type = 1;
            }
        }

        private void GetMsg_UI_Create_Device(MobaMessage msg)
        {
            if (msg != null)
            {
                type = 2;
            }
        }

        private void onClickCloseButton(GameObject go)
        {
            if (view != null)
            {
                view.CloseView(true);
            }
            // Clearing type makes the next Update open tab 1.
            type = 0;
            CloseView(true);
        }
    }
}
