/*
 * Controls the gateway binding window as a BaseView: the overridden properties give its layer,
 * prefab path and name, and Init finds the UIWangguanView on the same object, reads the stored
 * role id and wires the bind button. A click checks that both inputs are non-empty, then sends a
 * binding test and, only when that succeeds, a binding request with the role id. Success of the
 * second request closes the window, while the failure callbacks of both requests are empty.
 */
using UnityEngine;
using DorreZa.Net;
using DorreZa.Message;

namespace DorreZa.Core.View
{
    //用途：绑定网关
    public class WangguanView : BaseView<WangguanView>
    {
        UIWangguanView mView;
        CoroutineManager mCoroutineManager = new CoroutineManager();

        int roleId;

        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.LowLayer;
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
                return false;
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
                return "Prefab/UI/Login/WangguanView";
            }
        }

        public override string viewName
        {
            get
            {
                return "WangguanView";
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
        /// <summary>
        /// 界面初始化
        /// </summary>
        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UIWangguanView>();
            // PlayerPrefs.GetInt returns 0 when the key has never been saved, so roleId is 0 in
            // that case.
            roleId = PlayerPrefs.GetInt(TempData.roleId);
            // mView must be set before this, since the click handler reads both inputs through it.
            mView.SetBindButtonOnClick(onClickBindButton);
        }

        protected override void HandleAfterOpenView()
        {

        }

        protected override void HandleBeforeCloseView()
        {
        }

        /// <summary>
        /// 注册刷新
        /// </summary>
        public override void RegisterUpdateHandler()
        {
            // Sends the UI_TopView_UpdateTitle message carrying this window's title text and a
            // value of 0.
            UIMessageManager.SendMsg(UIMessageType.UI_TopView_UpdateTitle, "绑定网关", 0f);
        }

        public override void CancelUpdateHandler()
        {
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        public override void Update()
        {
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        #region Private

        /// <summary>
        /// 绑定网关请求
        /// </summary>
        /// <param name="go"></param>
        private void onClickBindButton(GameObject go)
        {
            // Only null or empty text is rejected, so a value of spaces passes the check; each
            // getter is called again afterwards and upper-cases the input again.
            if (string.IsNullOrEmpty(mView.GetIdLabel()) || string.IsNullOrEmpty(mView.GetPasswordLabel()))
            {
                Singleton<TipView>.Instance.Show("输入的网关号或密码不能为空", 2);
            }
            else
            {
                // The binding is tested first; the save request is sent only after the test
                // succeeds, with the id and password that were tested.
                string id = mView.GetIdLabel(), password = mView.GetPasswordLabel();
                // The object initializer sets both callbacks before StartServiceDelegte is
                // invoked, so they are in place when the request starts.
                new BindGatewayTest(id, password)
                {
                    successCallBack = (backObj1) =>
                    {
                        new BindGateway(roleId, string.Empty, id, password)
                        {
                            successCallBack = (backObj) =>
                            {
                                CloseView(true);
                            },
                            failedCallBack = (error) =>
                            {
                            }
                        }.StartServiceDelegte.Invoke();
                    },
                    failedCallBack = (error) =>
                    {
                    }
                }.StartServiceDelegte.Invoke();
            }
        }

        #endregion
    }
}
