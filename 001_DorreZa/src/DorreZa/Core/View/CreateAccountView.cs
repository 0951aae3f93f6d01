/*
 * Drives the combined registration and login panel. Init loads saved account data from PlayerPrefs
 * and wires the three buttons of the UICreateAccountView component on the same GameObject.
 * RegisterUpdateHandler then fills the login fields and may log in automatically. Registration and
 * login are sent as Registed and Login requests, and their success callbacks write roleId, the
 * account name and the remember-password flag back to PlayerPrefs. Top-view messages switch
 * between the login and registration halves and update the title. Init must run before
 * RegisterUpdateHandler, because Check uses mView and the fields that Init loads.
 */
using UnityEngine;
using DorreZa.Message;
using DorreZa.Net;

namespace DorreZa.Core.View
{
    public class CreateAccountView : BaseView<CreateAccountView>
    {

        public override ViewLayer layerType
        {
            get { return ViewLayer.LowLayer; }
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
            get { return "Prefab/UI/Login/CreateAccountView"; }
        }

        public override string viewName
        {
            get { return "CreateAccountView"; }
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

        private UICreateAccountView mView;
        
        /// <summary>
        /// Values cached from PlayerPrefs in Init; roleId and isRemeberPassword are also rewritten
        /// by the success callbacks and the toggle handler.
        /// </summary>
        private int roleId;
        private string accountName;
        private string accountPassword;
        private bool isRemeberPassword;
        /// <summary>
        /// True when the firstLogin key reads 0, which includes a key never written, since GetInt
        /// then returns 0; a successful login writes 1, so later sessions read false.
        /// </summary>
        private bool isXinshouyindao;

        /// <summary>
        /// Set by other code before RegisterUpdateHandler runs; when true, Check only fills the
        /// fields and checkbox and never sends an automatic login.
        /// </summary>
        public bool IsZhuXiao;

        private CoroutineManager mCoroutineManager = new CoroutineManager();

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");

            mView = gameObject.GetComponent<UICreateAccountView>();

            roleId = PlayerPrefs.GetInt(TempData.roleId);
            accountName = PlayerPrefs.GetString(TempData.accountName);
            // The password is kept encrypted in PlayerPrefs with MyEncrypt and is decrypted here
            // so Check can place the plain text in the login field.
            accountPassword = MyEncrypt.Decrypt(PlayerPrefs.GetString(TempData.accountPassword));
            // Any non-zero stored value counts as remembered.
            isRemeberPassword = PlayerPrefs.GetInt(TempData.isRemeberPassword) == 0 ? false : true;

            isXinshouyindao = PlayerPrefs.GetInt(TempData.firstLogin) == 0 ? true : false;

            // Each setter replaces the button's onClick delegate, so calling Init twice does not
            // stack handlers.
            mView.SetAccountButtonOnClick(onClickAccountButton);
            mView.SetLoginButtonOnClick(onClickLoginButton);
            mView.SetRemeberPasswordButtonOnClick(onClickRemeberPasswordButton);
        }

        protected override void HandleAfterOpenView()
        {

        }

        protected override void HandleBeforeCloseView()
        {

        }

        public override void RegisterUpdateHandler()
        {
            // Check runs before the listeners are added, so an automatic login can start before
            // any top-view message is handled.
            Check();
            UIMessageManager.AddListener(UIMessageType.UI_TopView_ShowLogin, OnGetMsg);
            UIMessageManager.AddListener(UIMessageType.UI_TopView_ShowRegisted, OnGetMsg);
            UIMessageManager.AddListener(UIMessageType.UI_TopView_CloseWangguan, OnGetMsg);
        
        }

        public override void CancelUpdateHandler()
        {
            // Removes exactly the three listeners added in RegisterUpdateHandler; adding a message
            // there needs a matching removal here.
            UIMessageManager.RemoveListener(UIMessageType.UI_TopView_ShowLogin, OnGetMsg);
            UIMessageManager.RemoveListener(UIMessageType.UI_TopView_ShowRegisted, OnGetMsg);
            UIMessageManager.RemoveListener(UIMessageType.UI_TopView_CloseWangguan, OnGetMsg);
            

        }

        public override void Update()
        {

        }

        public override void Destroy()
        {
            base.Destroy();
        }

        private void Check()
        {
            if(IsZhuXiao)
            {
                // In this mode the saved name, password and flag are only displayed; no request is
                // sent.
                mView.SetLoginValue(accountName, accountPassword);
                mView.SetCheckBoxStatus(isRemeberPassword);
            }
            else
            {
                mView.SetLoginValue(accountName, accountPassword);
                // With no saved password the checkbox is cleared, whatever the stored flag says.
                if (string.IsNullOrEmpty(accountPassword))
                { 
                    mView.SetCheckBoxStatus(false);
                }
                else
                {
                    mView.SetCheckBoxStatus(isRemeberPassword);
                    // A saved password with flag 0 has the stored flag set to 1 and Check returns.
                    // The in-memory flag stays false, so no login happens now, but the next Init
                    // reads 1 and logs in automatically.
                    if (!isRemeberPassword)
                    {
                        PlayerPrefs.SetInt(TempData.isRemeberPassword, 1);
                        PlayerPrefs.Save();
                        return;
                    }
                    
                }
                // Automatic login needs both a remembered flag and a non-empty decrypted password.
                if(isRemeberPassword && !string.IsNullOrEmpty(accountPassword))
                {
                    mView.SetLoginValue(accountName, accountPassword);
                    new Login(accountName, accountPassword)
                    {
                        successCallBack = (LoginData backObj) =>
                        {
                            PlayerPrefs.SetInt(TempData.roleId, backObj.roleId);
                            // roleId is read back from PlayerPrefs rather than taken from backObj,
                            // so the field matches what was stored.
                            roleId = PlayerPrefs.GetInt(TempData.roleId);
                            if(isXinshouyindao)
                            {
                                PlayerPrefs.SetInt(TempData.firstLogin, 1);
                            }
                            // Depends on an object named "AssetBundle" with a
                            // LoadModelImageResources component being present in the scene when
                            // the callback runs.
                            LoadModelImageResources imageReSources =  GameObject.Find("AssetBundle").GetComponent<LoadModelImageResources>();
                            imageReSources.SetALLListResources();
                            SceneManager.Instance.ChangeScene(SceneIndex.Room);
                        },
                        failedCallBack = (webServiceErrorCode error) =>
                        {
                        }

                    }.StartServiceDelegte();
                    
                }
            }
        }

        /// <summary>
        /// Shared handler for the three top-view messages; a null message is ignored.
        /// </summary>
        private void OnGetMsg(MobaMessage msg)
        {
            if (msg == null)
            {
                return;
            }
            UIMessageType id = (UIMessageType)msg.ID;
            switch (id)
            {
                case UIMessageType.UI_TopView_ShowLogin:
                    mView.IsAccount(true);
                    UIMessageManager.SendMsg(UIMessageType.UI_TopView_UpdateTitle, "登录");
                    break;
                case UIMessageType.UI_TopView_ShowRegisted:
                    mView.IsAccount(false);
                    UIMessageManager.SendMsg(UIMessageType.UI_TopView_UpdateTitle, "注册");
                    break;
                case UIMessageType.UI_TopView_CloseWangguan:
                    {
                        // Closes WangguanView, then returns to the login half with the
                        // registration inputs emptied and the title reset.
                        Singleton<WangguanView>.Instance.CloseView(true);
                        mView.IsAccount(true);
                        mView.SetAccountLabelNull();
                        UIMessageManager.SendMsg(UIMessageType.UI_TopView_UpdateTitle, "登录");
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Checks in order: any field empty, the two passwords different, then any length under 6.
        /// For example, account "abcdef" with "12345" typed twice passes the first two checks and
        /// fails the third, since 5 &lt; 6.
        /// </summary>
        private void onClickAccountButton(GameObject go)
        {
            if(string.IsNullOrEmpty(mView.GetAccountLabel()) || string.IsNullOrEmpty(mView.GetAccountPasswordLabel()) || string.IsNullOrEmpty(mView.GetAccountPasswordAgainLabel()))
            {
                Singleton<TipView>.Instance.Show("输入的账号或密码不能为空",2);
                return;
            }
            else if(mView.GetAccountPasswordLabel() != mView.GetAccountPasswordAgainLabel())
            {
                Singleton<TipView>.Instance.Show("两次输入的密码不一致",2);
                return;
            }
            else if(mView.GetAccountLabel().Length < 6 || mView.GetAccountPasswordLabel().Length < 6 || mView.GetAccountPasswordAgainLabel().Length < 6)
            {
                Singleton<TipView>.Instance.Show("输入的账号或密码长度过短，最少6位", 2);
                return;
            }
            // Only the account and password are sent; the last two arguments are passed as empty
            // strings.
            new Registed(mView.GetAccountLabel(), mView.GetAccountPasswordLabel(),string.Empty,string.Empty)
            {
                 successCallBack = (AccountData backObj)=>
                 {
                     mView.IsAccount(true);
                     // Copies the new account and password into the login fields, so GetLoginLabel
                     // on the next line returns the registered name.
                     mView.SetLoginValue(mView.GetAccountLabel(), mView.GetAccountPasswordLabel());
                     PlayerPrefs.SetInt(TempData.roleId, backObj.roleId);
                     roleId = PlayerPrefs.GetInt(TempData.roleId);
                     PlayerPrefs.SetString(TempData.accountName, mView.GetLoginLabel());
                     // After registration the password is not remembered: the flag is written as
                     // 0, the stored password is deleted, and both the field and the checkbox are
                     // cleared.
                     PlayerPrefs.SetInt(TempData.isRemeberPassword, 0);
                     PlayerPrefs.DeleteKey(TempData.accountPassword);
                     PlayerPrefs.Save();
                     isRemeberPassword = false;
                     mView.SetCheckBoxStatus(false);
                     // The callbacks are passed in the same order as the two button texts, "暂不绑定"
                     // and then "绑定网关".
                     Singleton<PopView>.Instance.ShowTwoButton("注册成功", "暂不绑定", "绑定网关", onclickCloseWangguan, onclickOpenWangguan);
                 },
                 failedCallBack = (webServiceErrorCode error)=>
                 {

                 }
            }.StartServiceDelegte();
        }

        private void onClickLoginButton(GameObject go)
        {
            // Same empty and minimum-length rules as registration, applied to the two login
            // inputs.
            if(string.IsNullOrEmpty(mView.GetLoginLabel()) || string.IsNullOrEmpty(mView.GetLoginPasswordLabel()))
            {
                Singleton<TipView>.Instance.Show("输入的账号或密码不能为空", 2);
                return;
            }
            else if(mView.GetLoginLabel().Length < 6 || mView.GetLoginPasswordLabel().Length < 6)
            {
                Singleton<TipView>.Instance.Show("输入的账号或密码长度过短，最少6位", 2);
                return;
            }
            new Login(mView.GetLoginLabel(), mView.GetLoginPasswordLabel())
            {
                successCallBack = (LoginData backObj) =>
                {
                    LoadModelImageResources imageReSources = GameObject.Find("AssetBundle").GetComponent<LoadModelImageResources>();
                    imageReSources.SetALLListResources();
                    PlayerPrefs.SetInt(TempData.roleId, backObj.roleId);
                    roleId = PlayerPrefs.GetInt(TempData.roleId);
                    PlayerPrefs.SetString(TempData.accountName, mView.GetLoginLabel());
                    if(isXinshouyindao)
                    {
                        PlayerPrefs.SetInt(TempData.firstLogin, 1);
                    }
                    // When remembered, the flag is set to 1 and the typed password is stored
                    // encrypted for the automatic login in Check.
                    if (isRemeberPassword)
                    {
                        PlayerPrefs.SetInt(TempData.isRemeberPassword, 1);
                        PlayerPrefs.SetString(TempData.accountPassword, MyEncrypt.Encrypt(mView.GetLoginPasswordLabel()));
                    }
                    else
                    {
                        // When not remembered but a password was loaded in Init, the flag is still
                        // written as 1 and the stored password is left in place; otherwise the
                        // flag becomes 0.
                        if (!string.IsNullOrEmpty(accountPassword))
                        {
                            PlayerPrefs.SetInt(TempData.isRemeberPassword, 1);
                        }
                        else
                        {
                            PlayerPrefs.SetInt(TempData.isRemeberPassword, 0);
                        }
                    }                  
                    // Saves before the scene change so every key written above reaches disk first.
                    PlayerPrefs.Save();
                    SceneManager.Instance.ChangeScene(SceneIndex.Room);
                },
                failedCallBack = (webServiceErrorCode error) =>
                {
                    
                }
                
            }.StartServiceDelegte();
        }

        private void onClickRemeberPasswordButton(GameObject go)
        {
            // Flips the in-memory flag and mirrors it on the checkbox before deciding what to
            // persist.
            isRemeberPassword = !isRemeberPassword;
            mView.SetCheckBoxStatus(isRemeberPassword);
            // Turning the option on with both fields filled stores the name, the encrypted
            // password and the flag at once, without waiting for a login.
            if(isRemeberPassword && !string.IsNullOrEmpty(mView.GetLoginLabel()) && !string.IsNullOrEmpty(mView.GetLoginPasswordLabel()))
            {
                PlayerPrefs.SetString(TempData.accountName, mView.GetLoginLabel());
                PlayerPrefs.SetString(TempData.accountPassword, MyEncrypt.Encrypt(mView.GetLoginPasswordLabel()));
                PlayerPrefs.SetInt(TempData.isRemeberPassword, 1);
                PlayerPrefs.Save();
            }
            else
            {
                // Turning the option on with an empty password writes nothing; a later successful
                // login stores it through the branch at 271.
                if(isRemeberPassword && string.IsNullOrEmpty(mView.GetLoginPasswordLabel()))
                {
                    return;
                }
                // Reached when the option is turned off, or turned on with an empty name but a
                // password: the stored password is removed and the flag becomes 0.
                PlayerPrefs.DeleteKey(TempData.accountPassword);
                PlayerPrefs.SetInt(TempData.isRemeberPassword, 0);
                PlayerPrefs.Save();
            }
        }

        #region 注册
        /// <summary>
        /// Handles the "暂不绑定" choice: closes the popup and empties the registration inputs; the
        /// login half is already showing from the success callback.
        /// </summary>
        private void onclickCloseWangguan()
        {
            Singleton<PopView>.Instance.CloseView(true);
            mView.SetAccountLabelNull();
            UIMessageManager.SendMsg(UIMessageType.UI_TopView_UpdateTitle, "登录");
        }

        /// <summary>
        /// Opens WangguanView; closing it later arrives as UI_TopView_CloseWangguan in OnGetMsg.
        /// </summary>
        private void onclickOpenWangguan()
        {
            Singleton<PopView>.Instance.CloseView(true);
            Singleton<WangguanView>.Instance.OpenView();
        }
        #endregion
    }
}
