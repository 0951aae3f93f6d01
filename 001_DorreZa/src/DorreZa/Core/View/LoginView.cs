/*
 * Base-layer login view that reads saved account state from PlayerPrefs in Init and logs it as
 * warnings. When its handlers are registered, it asks the top view to show the title "登录". It adds
 * no listeners, so CancelUpdateHandler has nothing to undo.
 */
using UnityEngine;
using DorreZa.Message;

namespace DorreZa.Core.View
{
    public class LoginView : BaseView<LoginView>
    {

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
            get { return "Prefab/UI/Login/LoginView"; }
        }

        public override string viewName
        {
            get { return "LoginView"; }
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

        private UILoginView mView;

        private int roleId;
        private string accountName;
        private string accountPassword;
        private bool isRemeberPassword;

        private CoroutineManager mCoroutineManager = new CoroutineManager();

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");

            mView = gameObject.GetComponent<UILoginView>();

            roleId = PlayerPrefs.GetInt(TempData.roleId);
            accountName = PlayerPrefs.GetString(TempData.accountName);
            // Reads the stored string as it is; here it is used only to decide whether the masked
            // log line shows asterisks.
            accountPassword = PlayerPrefs.GetString(TempData.accountPassword);
            // Any non-zero stored value counts as remembered.
            isRemeberPassword = PlayerPrefs.GetInt(TempData.isRemeberPassword) == 0 ? false : true;
            Debug.LogWarning(roleId + " === roleId");
            Debug.LogWarning(accountName + " === accountName");
            // Logs six asterisks when any password is stored and an empty string otherwise, so the
            // stored text itself is never printed.
            Debug.LogWarning((string.IsNullOrEmpty(accountPassword) ? string.Empty : "******") + " === accountPassword");
            Debug.LogWarning(isRemeberPassword + " === isRemeberPassword");

        }

        protected override void HandleAfterOpenView()
        {

        }

        protected override void HandleBeforeCloseView()
        {

        }

        public override void RegisterUpdateHandler()
        {
            // Sent on every registration, so each opening of the view resets the shared title.
            UIMessageManager.SendMsg(UIMessageType.UI_TopView_UpdateTitle, "登录");
        }

        public override void CancelUpdateHandler()
        {

        }

        public override void Update()
        {

        }

        public override void Destroy()
        {
            base.Destroy();
        }
    }
}
