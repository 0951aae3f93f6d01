/*
 * Lets the user choose between two ways to start a room: the Yuzhi button leads to YuzhiRoomView,
 * and the Zidingyi button opens an empty 2D room in the Home scene. type remembers the last chosen
 * kind (1 or 2) and decides what the Next button does. lIndex and rIndex count consecutive single
 * clicks, so a second click on the same button acts like a double click. The top view's back
 * button returns to CreateRoomView through a listener added in RegisterUpdateHandler and removed
 * in CancelUpdateHandler, and Init fetches the gateway list again for GwView.
 */
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Message;
using DorreZa.Net;

namespace DorreZa.Core.View
{
    public class SelectRoomView : BaseView<SelectRoomView>
    {
        /// <summary>
        /// 渲染层级
        /// </summary>
        public override ViewLayer layerType { get { return ViewLayer.BaseLayer; } }

        /// <summary>
        /// 是否为静态widow
        /// </summary>
        public override bool IsStatic { get { return false; } }

        /// <summary>
        /// 是否全屏界面
        /// </summary>
        public override bool IsFullUI { get { return true; } }

        /// <summary>
        /// 加载模式
        /// </summary>
        public override bool isDestroy { get { return true; } }

        /// <summary>
        /// 当前View的预制地址
        /// </summary>
        public override string url { get { return "Prefab/UI/Room/SelectRoomView"; } }

        /// <summary>
        /// 当前View的名称
        /// </summary>
        public override string viewName { get { return "SelectRoomView"; } }

        /// <summary>
        /// 是否AB资源包
        /// </summary>
        public override bool isAssetbundle{ get { return false; } }

        /// <summary>
        /// 是否读取配置路径
        /// </summary>
        public override bool isLoadFromConfig { get { return false; } }


        public override ViewType viewType { get { return ViewType.NormalView; } }

        private CoroutineManager mCoroutineManager = new CoroutineManager();

        private UISelectRoomView mView;

        /// <summary>
        /// 1 for Yuzhi, 2 for Zidingyi; read only by onClickNextButton.
        /// </summary>
        private int type;
        private int roleId;
        public List<DorreZa.Net.GatewayList> GwDataList;
        /// <summary>
        /// Single-click counters for the Yuzhi (lIndex) and Zidingyi (rIndex) buttons; reaching 2
        /// opens that choice.
        /// </summary>
        private int lIndex;
        private int rIndex;

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UISelectRoomView>();
            roleId = PlayerPrefs.GetInt(TempData.roleId);
            lIndex = rIndex = 0;
            mView.SetNextButtonOnClick(onClickNextButton);
            mView.SetYuzhiButtonOnClick(onClickYuzhiButton);
            mView.SetZidingyiButtonOnClick(onClickZidingyiButton);
            mView.SetYuzhiButtonOnDoubleClick(onDoubleClickYuzhiButton);
            mView.SetZidingyiButtonOnDoubleClick(onDoubleClickZidingyiButton);
            GetGwData();
        }

        protected override void HandleAfterOpenView() { }

        protected override void HandleBeforeCloseView() { }

        public override void RegisterUpdateHandler()
        {
            // Reset each time handlers are registered, so Next opens YuzhiRoomView until Zidingyi
            // is clicked.
            type = 1;
            UIMessageManager.SendMsg(UIMessageType.UI_TopView_UpdateTitle,"1", 0);
            UIMessageManager.AddListener(UIMessageType.UI_TopView_BackButton, GetMsg_UI_TopView_BackButton);
        }

        public override void CancelUpdateHandler()
        {
            UIMessageManager.RemoveListener(UIMessageType.UI_TopView_BackButton, GetMsg_UI_TopView_BackButton);
        }

        public override void Update() { }

        public override void Destroy()
        {
            base.Destroy();
        }

        private void GetMsg_UI_TopView_BackButton(MobaMessage msg)
        {
            // A null message is ignored; otherwise this view is closed before CreateRoomView
            // opens.
            if(msg!=null)
            {
                CloseView(true);
                Singleton<CreateRoomView>.Instance.OpenView();
            }
        }

        private void onClickNextButton(GameObject go)
        {
            UIMessageManager.SendMsg(UIMessageType.UI_TopView_CloseSettingButton,null,0);
            if (type == 1)
            {
                Debug.LogWarning("create the room...");
                Singleton<YuzhiRoomView>.Instance.OpenView();
            }
            else
            {
                // New-room setup: BlackBoard gets an empty mesh list and data, the 2D state, scene
                // id 0 and isNewRoom before the loading screen and scene change. device_gwIds is
                // cleared, not replaced, so it must already be set. The same steps recur in both
                // Zidingyi handlers.
                BlackBoard.meshDataList = new List<MeshData>();
                BlackBoard.ROOM_STATE = "2D";
                BlackBoard.m_everyData = new EveryData();
                BlackBoard.SceneId = 0;
                BlackBoard.device_gwIds.Clear();
                BlackBoard.isNewRoom = true;
                Singleton<LoadView>.Instance.ShowLoading("2D");
                SceneManager.Instance.ChangeScene(DorreZa.SceneIndex.Home, false);
            }
        }

        private void onClickYuzhiButton(GameObject go)
        {
            UIMessageManager.SendMsg(UIMessageType.UI_TopView_CloseSettingButton,null,0);
            type = 1;
            mView.SetSelectKuang(go);
            // Clicking Yuzhi resets the Zidingyi counter, so only consecutive clicks count: Yuzhi,
            // Yuzhi opens; Yuzhi, Zidingyi, Yuzhi leaves lIndex at 1.
            rIndex = 0;
            lIndex++;
            if (lIndex>=2)
            {
                lIndex = 0;
                Singleton<YuzhiRoomView>.Instance.OpenView();
            }
        }

        private void onClickZidingyiButton(GameObject go)
        {
            // The mirror of the Yuzhi handler: the Yuzhi counter is reset and the second
            // consecutive click starts the new room.
            lIndex = 0;
            rIndex++;
            UIMessageManager.SendMsg(UIMessageType.UI_TopView_CloseSettingButton,null,0);
            type = 2;
            mView.SetSelectKuang(go);
            if (rIndex>=2)
            {
                rIndex = 0;
                BlackBoard.meshDataList = new List<MeshData>();
                BlackBoard.ROOM_STATE = "2D";
                BlackBoard.m_everyData = new EveryData();
                BlackBoard.SceneId = 0;
                BlackBoard.device_gwIds.Clear();
                BlackBoard.isNewRoom = true;
                Singleton<LoadView>.Instance.ShowLoading("2D");
                SceneManager.Instance.ChangeScene(DorreZa.SceneIndex.Home, false);
            }
        }

        /// <summary>
        /// A double click acts at once and leaves both counters unchanged.
        /// </summary>
        private void onDoubleClickYuzhiButton(GameObject go)
        {
            UIMessageManager.SendMsg(UIMessageType.UI_TopView_CloseSettingButton,null,0);
            type = 1;
            mView.SetSelectKuang(go);
            Singleton<YuzhiRoomView>.Instance.OpenView();
        }

        private void onDoubleClickZidingyiButton(GameObject go)
        {
            UIMessageManager.SendMsg(UIMessageType.UI_TopView_CloseSettingButton,null,0);
            type = 2;
            mView.SetSelectKuang(go);
            BlackBoard.meshDataList = new List<MeshData>();
            BlackBoard.ROOM_STATE = "2D";
            BlackBoard.m_everyData = new EveryData();
            BlackBoard.SceneId = 0;
            BlackBoard.device_gwIds.Clear();
            BlackBoard.isNewRoom = true;
            Singleton<LoadView>.Instance.ShowLoading("2D");
            SceneManager.Instance.ChangeScene(DorreZa.SceneIndex.Home, false);
        }

        private void GetGwData()
        {
            new GetGateway(roleId)
            {
                successCallBack = (GatewayData backObj) =>
                {
                    // Replaced only on success; GwView gets the same list.
                    Singleton<GwView>.Instance.GwDataList = GwDataList = backObj.Device;
                },
                failedCallBack = (errorCode) =>
                {
                }
            }.StartServiceDelegte();
        }
    }
}
