/*
 * Drives a full-screen settings screen with two tabs, one holding a password change form and one
 * holding gateway management, which has its own add and list sub-tabs. Init reads the role id and
 * the remembered-password flag from PlayerPrefs and wires each button of the UISettingView
 * component to a handler here. RegisterUpdateHandler then picks the starting tab and listens for
 * QR scan results. Handlers check the input, call web services (GetGateway, ModifyPassword,
 * BindGatewayTest, BindGateway, DeleteGateway) and update the component in their success
 * callbacks. The gateway list items and the ids ticked for deletion live in deleteObjs and
 * deleteList, which the list, selection and delete handlers share.
 */
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Message;
using DorreZa.Net;

namespace DorreZa.Core.View
{
	public class SettingView : BaseView<SettingView>
	{
		private UISettingView mView;
	    private int roleId;
	    private string accountPassword;
	    private bool isRemeberPassword;
		private CoroutineManager mCoroutineManager = new CoroutineManager();
		/// <summary>
		/// Gateway ids currently ticked for deletion. onClickSelectDelete fills it and
		/// DeleteGateway receives it as it stands. It is cleared when the list sub-tab is left or
		/// after a successful delete.
		/// </summary>
		private List<string> deleteList = new List<string>();
		/// <summary>
		/// GameObjects that mView.UpdateGateList created for the list items. mView.Destroy empties
		/// it before the list is left or rebuilt, so old items don't stay beside new ones.
		/// </summary>
		private List<GameObject> deleteObjs = new List<GameObject>();
		/// <summary>
		/// Read when handlers are registered: true opens on tab 1, false opens on tab 2 with
		/// gateway sub-tab 1.
		/// </summary>
		public bool IsModify;

		/// <summary>
		/// Name of the gateway sub-tab handled last, so a second click on the same toggle neither
		/// reloads nor tears down the list.
		/// </summary>
		private string onclickName;
		public override ViewLayer layerType {
			get {
				return ViewLayer.HighLayer;
			}
		}

		public override bool IsStatic {
			get {
				return false;
			}
		}

		public override bool IsFullUI {
			get {
				return true;
			}
		}

		public override bool isDestroy{
			get{			
				return true;
			}
		}

		public override string url{
			get{		
				return "Prefab/UI/Setting/SettingView";
			}
		}

		public override string viewName{
			get{
				return "SettingView";
			}
		}

		public override bool isAssetbundle{
			get{			
				return false;
			}
		}

		public override bool isLoadFromConfig{
			get{
				return false;
			}
		}

		public override ViewType viewType{
			get{
				return ViewType.NormalView;
			}
		}
		
		protected override void Init ()
		{
			ClientLogger.Info(" ==>" + gameObject.name + " Init");
			mView = gameObject.GetComponent<UISettingView>();
	        // Values saved by an earlier login; a missing isRemeberPassword key reads as 0, which
	        // means false.
	        roleId = PlayerPrefs.GetInt(TempData.roleId);
	        accountPassword = PlayerPrefs.GetString(TempData.accountPassword);
	        isRemeberPassword = PlayerPrefs.GetInt(TempData.isRemeberPassword)==0?false:true;
			// Both tab toggles share one handler, which tells them apart by GameObject name.
			mView.SetTabButtonOnClick(1,onClickTabButton);
			mView.SetTabButtonOnClick(2,onClickTabButton);
			mView.SetLogoutButtonOnClick(onClickLogoutButton);
			mView.SetModifyButtonOnClick(onClickModifyButton);
			mView.SetGatewayTabButtonOnClick(1,onClickGatewayTabButton);
			mView.SetGatewayTabButtonOnClick(2,onClickGatewayTabButton);
			mView.SetGatewayAddButtonOnClick(onClickGatewayAddButton);
			mView.SetGatewayDeleteButtonOnClick(onClickDeleteGatewayButton);
			mView.SetAutoGatewaypasswordButtonOnClick(onClickAutoGatewayPasswordButton);
			mView.SetBackButtonOnClick(onClickBackButton);
			mView.SetQRCodeButtonOnClick(onClickQRCodeButton);
		}

		protected override void HandleAfterOpenView ()
		{
		}
		  
		protected override void HandleBeforeCloseView ()
		{
		}

		public override void RegisterUpdateHandler ()
		{
			// Runs on each open, so the starting tab follows IsModify as it is at that moment, and
			// a QR mask left showing is hidden.
			OpenType();
			mView.SetQrCodeMask(false);
			UIMessageManager.AddListener(UIMessageType.UI_QRCode,GetMsg_UI_QRCode);
		}
		
		
		public override void CancelUpdateHandler ()
		{
			UIMessageManager.RemoveListener (UIMessageType.UI_QRCode,GetMsg_UI_QRCode);
		}
		
		public override void Update()
		{
		}

		public override void Destroy ()
		{
			// Cleared so the next instance's first gateway sub-tab click is not ignored as a
			// repeat.
			onclickName = string.Empty;
			base.Destroy ();
		}

		public void SetGwId(string data)
		{
			mView.SetGatewayId(data);
		}

		void OpenType()
		{
			if(IsModify)
			{
				mView.SetTabStatus(1);
			}else{
				mView.SetTabStatus(2);
				mView.SetGatewayTabStatus(1);
			}
		}
		void onClickTabButton(GameObject go)
		{
			string name = go.name;
			switch(name)
			{
			case "Toggle1":
				mView.SetTabStatus(1);
				break;
			case "Toggle2":
				mView.SetTabStatus(2);
				mView.SetGatewayTabStatus(1);
				break;
			}
		}

		void onClickGatewayTabButton(GameObject go)
		{
			string name = go.name;
            // A repeat click on the active sub-tab is skipped; otherwise Toggle2 would fetch and
            // build the list again.
            if (onclickName == name) {
                return;
            }
			switch(name)
			{
			case "Toggle1":
				mView.SetGatewayTabStatus(1);
				// Leaving the list destroys its items, drops any pending deletion selection and
				// hides the delete button to match.
				mView.Destroy(deleteObjs);
				deleteList.Clear();
				mView.SetDeleteGatewayButtonActive(false);
				onclickName = name;
				break;
			case "Toggle2":
				mView.SetGatewayTabStatus(2);
				UpdateGateList();
                onclickName = name;
				break;
			}
		}

		/// <summary>
		/// Fetches this role's gateways and lets the view build one item per entry. The created
		/// objects are recorded in deleteObjs and each item's toggle is hooked to
		/// onClickSelectDelete. On failure nothing changes.
		/// </summary>
		private void UpdateGateList()
		{
			new GetGateway(roleId)
			{
				successCallBack = delegate(GatewayData backObj)
				{
					List<GatewayList> data = backObj.Device;
					mView.UpdateGateList(data,deleteObjs,onClickSelectDelete);

				},
				failedCallBack = delegate(webServiceErrorCode error)
				{
				}
			}.StartServiceDelegte();
		}
		/// <summary>
		/// Rebuilds from a list already in hand, used after DeleteGateway returns the remaining
		/// gateways.
		/// </summary>
		private void UpdateGateList(List<GatewayList> data)
		{
			mView.UpdateGateList(data,deleteObjs,onClickSelectDelete);
		}
		void GetMsg_UI_TopView_BackButton (MobaMessage msg)
		{
			if (msg!=null){
				CloseView(true);
			}
			
		}

		void onClickBackButton(GameObject go)
		{
			CloseView(true);
		}
		void onClickModifyButton(GameObject go)
		{
	    	// Checks run in the order empty, mismatch, then length, and each stops at its own tip.
	    	// Example: old "abcdef", new "abc" and again "abc" pass the first two checks and are
	    	// rejected by the six-character minimum.
	    	if(string.IsNullOrEmpty(mView.GetOldPassword())||
				string.IsNullOrEmpty(mView.GetNewPassword())||
                string.IsNullOrEmpty(mView.GetAgainPassword()))
			{
			  Singleton<TipView>.Instance.Show("输入的密码不能为空",2.0f);
				return;
			}
			if(mView.GetNewPassword()!=mView.GetAgainPassword())
			{
			   Singleton<TipView>.Instance.Show("两次输入的新密码不一致",2.0f);
				return;
			}
			if (mView.GetOldPassword().Length < 6 || mView.GetNewPassword().Length < 6 || mView.GetAgainPassword().Length < 6) {
				Singleton<TipView>.Instance.Show("输入的密码长度过短，最少6位",2.0f);
				return;
			}
			new ModifyPassword(roleId, mView.GetOldPassword(), mView.GetNewPassword(), mView.GetAgainPassword())
			{
				successCallBack = delegate(bool backObj)
				{
						// The stored password is replaced only when remembering is on, and it is
						// kept encrypted like the saved value.
						if(isRemeberPassword)
						{
	                   		PlayerPrefs.SetString(TempData.accountPassword,MyEncrypt.Encrypt(mView.GetNewPassword()));	
						}
						PlayerPrefs.Save();
						// Clears the password fields after success; after a failure they stay
						// filled.
						mView.SetModifyNull();
				},
				failedCallBack = delegate(webServiceErrorCode error)
				{
				}
			}.StartServiceDelegte();
		}

		void onClickGatewayAddButton(GameObject go)
		{
			if(string.IsNullOrEmpty(mView.GetGatewayId())||
			   string.IsNullOrEmpty(mView.GetGatewayPassword()))
			{
				Singleton<TipView>.Instance.Show("输入的网关标示或网关密码不能为空",2.0f);
				return;
			}

			// Captured before the requests, so the bind uses exactly the values that passed the
			// test call.
			string gatewayId = mView.GetGatewayId(), gatewayPassword = mView.GetGatewayPassword();
			// Two chained calls: BindGatewayTest checks the id and password, and only its success
			// starts BindGateway with the role and the entered name.
			new BindGatewayTest(gatewayId,gatewayPassword)
            {
                successCallBack = delegate (bool backObj1) {

                    new BindGateway(roleId, mView.GetGatewayName(), gatewayId, gatewayPassword)
                    {
                        successCallBack = delegate (bool backObj) {
                            mView.SetGatewayNull();
                            mView.SetGatewayTabStatus(2);
                            UpdateGateList();
                            // Marks the list sub-tab as current because the code switched to it
                            // directly, so clicking Toggle2 now doesn't fetch again.
                            onclickName = "Toggle2";
                        },
                        failedCallBack = delegate (webServiceErrorCode error) {
                        }
                    }.StartServiceDelegte();
                },
                failedCallBack = delegate (webServiceErrorCode error) {
                }
            }.StartServiceDelegte();
		}
		
		void onClickLogoutButton(GameObject go)
	    {
	   		// Sets a flag on CreateAccountView before loading the login scene.
	   		Singleton<CreateAccountView>.Instance.IsZhuXiao = true;
	    	SceneManager.Instance.ChangeScene(SceneIndex.Login,false);
	    }

		void onClickSelectDelete(GameObject go)
		{
			UIGatewayItem item = go.GetComponent<UIGatewayItem>();
			// The item's gateway id comes as the listener parameter set when the list was built.
			string id = UIEventListener.Get(go).parameter as string;
			// The toggle state after the click decides whether the id joins or leaves the
			// selection.
			if(item.GetToggle())
			{
				deleteList.Add(id);
			}else{
				deleteList.Remove(id);
			}

			// The delete button shows while at least one id is selected.
			if(deleteList.Count==0||deleteList==null)
			{
				mView.SetDeleteGatewayButtonActive(false);
			}else{
				mView.SetDeleteGatewayButtonActive(true);
			}
		}
		void onClickDeleteGatewayButtonOk()
		{
			Singleton<PopView>.Instance.CloseView(true);
			// Sends the selected ids. The response carries the remaining gateways, which replace
			// the old items without a second fetch.
			new DeleteGateway(roleId,deleteList)
			{
				successCallBack = delegate(GatewayData backObj)
				{
					deleteList.Clear();
					mView.Destroy(deleteObjs);
					UpdateGateList(backObj.Device);
					mView.SetDeleteGatewayButtonActive(false);
				},
				failedCallBack = delegate(webServiceErrorCode error)
				{
				}

			}.StartServiceDelegte();
		}

		void onClickDeleteGatewayButtonClose()
		{
			Singleton<PopView>.Instance.CloseView(true);
		}

		void onClickDeleteGatewayButton(GameObject go)
		{
			// Asks for confirmation. Both callbacks close the popup, and only the confirm one also
			// deletes.
			Singleton<PopView>.Instance.ShowTwoButton("确定删除网关吗？","取消","确定",onClickDeleteGatewayButtonClose,onClickDeleteGatewayButtonOk);
		}

	    void onClickAutoGatewayPasswordButton(GameObject go)
		{
			string _mac = mView.GetGatewayId();
			if(string.IsNullOrEmpty(_mac)|| _mac.Length < 6)
			{
				Singleton<TipView>.Instance.Show("非法网关",2.0f);
				return;
			}
			// Proposes the last six characters of the gateway id as its password: id
			// "0123456789AB" gives "6789AB". Ids shorter than six are rejected first.
			string pwd = _mac.Substring(_mac.Length - 6, 6);
			mView.SetGatewayPassword(pwd);
		}

		/// <summary>
		/// QR scanner object created for each scan and destroyed when the result message arrives.
		/// </summary>
		GameObject qrcodeObj;
		void onClickQRCodeButton(GameObject go)
		{
			// The mask stays up until GetMsg_UI_QRCode receives the scanned text.
			mView.SetQrCodeMask(true);
			qrcodeObj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/QRCode/QRCode"));
			MyQRCode.Instance.OnClickQRCode();
		}

		void GetMsg_UI_QRCode(MobaMessage msg)
		{
			if(msg!=null)
			{
				// Param is cast to the scanned string, which fills the gateway id field.
				string content = (string)msg.Param;
				mView.SetQrCodeMask(false);
				UnityEngine.Object.Destroy(qrcodeObj);
				mView.SetGatewayId(content);
			}

		}
	}
}
