/*
 * Controller for the shared header bar. It wires the UITopView buttons to handlers and listens for
 * UI messages that set the title, show or hide the bar, and fold the account menu. The title
 * message records which entry screen is showing in type, and the switch button uses type to send
 * the matching screen-change message. The account button toggles a drop-down panel, tracked by
 * isOnClick. The panel's items open SettingView in password or gateway mode, or return to the
 * login scene.
 */
using UnityEngine;
using DorreZa.Core.View;
using DorreZa.Message;
using DorreZa.Net;
using DorreZa.Core.Model;
using DorreZa.Utils;

namespace DorreZa.Core.View
{
	public class TopView : BaseView<TopView>
	{
		public override ViewLayer layerType
		{
			get
			{
				return ViewLayer.MiddleLayer;
			}
		}
		public override ViewZType zType
		{
			get
			{
				return ViewZType.TopZ;
			}
		}
		public override bool IsStatic
		{
			get
			{
				return true;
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
				return "Prefab/Common/TopView";
			}
		}
		public override string viewName
		{
			get
			{
				return "TopView";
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
		/// Each listener added here is removed in CancelUpdateHandler; the title, hide and show
		/// messages share one handler that switches on the message ID.
		/// </summary>
		public override void RegisterUpdateHandler ()
		{
			UIMessageManager.AddListener (UIMessageType.UI_TopView_UpdateTitle, GetMsg_UI_TopView);
			UIMessageManager.AddListener (UIMessageType.UI_TopView_Hide, GetMsg_UI_TopView);
			UIMessageManager.AddListener (UIMessageType.UI_TopView_Show, GetMsg_UI_TopView);
			UIMessageManager.AddListener (UIMessageType.UI_TopView_CloseSettingButton, GetMsg_CloseSettingButton);
		}
		public override void CancelUpdateHandler ()
		{
			UIMessageManager.RemoveListener (UIMessageType.UI_TopView_UpdateTitle, GetMsg_UI_TopView);
			UIMessageManager.RemoveListener (UIMessageType.UI_TopView_Hide, GetMsg_UI_TopView);
			UIMessageManager.RemoveListener (UIMessageType.UI_TopView_Show, GetMsg_UI_TopView);
			UIMessageManager.RemoveListener (UIMessageType.UI_TopView_CloseSettingButton, GetMsg_CloseSettingButton);
		}
		private UITopView mView;

		private CoroutineManager mCoroutineManager = new CoroutineManager ();
		/// <summary>
		/// Entry-screen mode taken from the title: 1 register, 2 login, 3 gateway binding. It is 0
		/// until a matching title arrives, and while it is 0 the switch button does nothing.
		/// </summary>
		private int type;
		/// <summary>
		/// True while the account drop-down is hidden; each account click flips it and shows or
		/// hides the panel to match.
		/// </summary>
		private bool isOnClick=true;
		protected override void Init ()
		{
			ClientLogger.Info (" ==>" + gameObject.name + " Init");
			mView = this.gameObject.GetComponent<UITopView> ();

			mView.SetBackButtonOnClick (onClickBackButton);
			mView.SetChangeButtonOnClick (onClickChangeButton);
			mView.SetAccountButtonOnClick (onClickAccountButton);
			mView.SetPasswordButtonOnClick (onClickPasswordButton);
			mView.SetWangguanButtonOnClick (onClickWangguanButton);
			mView.SetZhuxiaoButtonOnClick (onClickZhuxiaoButton);
		}
		#region 按钮的触发事件

		/// <summary>
		/// 设置界面返回按钮
		/// </summary>
		/// <param name="go">Go.</param>
		private void onClickBackButton (GameObject go)
		{
			UIMessageManager.SendMsg (UIMessageType.UI_TopView_BackButton, null, 0);
			// This second message also reaches GetMsg_CloseSettingButton in this view, so going
			// back also folds the account panel while the listeners are registered.
			UIMessageManager.SendMsg (UIMessageType.UI_TopView_CloseSettingButton, null, 0);
		}
		/// <summary>
		/// TopView切换按钮
		/// </summary>
		/// <param name="go">Go.</param>
		private void onClickChangeButton (GameObject go)
		{
			// Register mode switches to login and login switches to register; gateway-binding mode
			// closes that screen and returns to login mode.
			if (type == 1) {
				type = 2;
				UIMessageManager.SendMsg (UIMessageType.UI_TopView_ShowLogin, null, 0);
			} else if (type == 2) {
				type = 1;
				UIMessageManager.SendMsg (UIMessageType.UI_TopView_ShowRegisted, null, 0);
			} else if (type == 3) {
				type = 2;
				UIMessageManager.SendMsg (UIMessageType.UI_TopView_CloseWangguan, null, 0);
			}
		}

		/// <summary>
		/// 设置界面按钮
		/// </summary>
		/// <param name="go">Go.</param>
		private void onClickAccountButton (GameObject go)
		{
			if (isOnClick) {
				isOnClick = !isOnClick;
				mView.TpPlay (true);
			} else {
				isOnClick = !isOnClick;
				mView.TpPlay (false);
			}
		}
		/// <summary>
		/// 密码设置.
		/// </summary>
		/// <param name="go">Go.</param>
		private void onClickPasswordButton (GameObject go)
		{
			isOnClick =!isOnClick;
			mView.TpPlay (false);
			// Setting IsModify to true here and to false in onClickWangguanButton is the only
			// difference between the two ways this bar opens SettingView.
			SettingView.Instance.IsModify =true;
			SettingView.Instance.OpenView ();
		}
		/// <summary>
		/// 网关设置.
		/// </summary>
		/// <param name="go">Go.</param>
		private void onClickWangguanButton (GameObject go)
		{
			isOnClick =!isOnClick;
			mView.TpPlay (false);
			SettingView.Instance.IsModify =false;
			SettingView.Instance.OpenView ();
		}
		/// <summary>
		/// 主销按钮.
		/// </summary>
		/// <param name="go">Go.</param>
		private void onClickZhuxiaoButton (GameObject go)
		{
			isOnClick =!isOnClick;
			mView.TpPlay (false);
			CreateAccountView.Instance.IsZhuXiao=true;
			SceneManager.Instance.ChangeScene (SceneIndex.Login, false);
		}
		#endregion

		protected override void HandleAfterOpenView ()
		{

		}

		protected override void HandleBeforeCloseView ()
		{

		}

		public override void Update ()
		{

		}
		/// <summary>
		/// 点击界面，并设置标题内容
		/// </summary>
		/// <param name="msg">Message.</param>
		private void GetMsg_UI_TopView(MobaMessage msg)
		{
			if (msg != null) {
				UIMessageType id = (UIMessageType)msg.ID;
				switch (id) 
				{
				case UIMessageType.UI_TopView_UpdateTitle:
					// Param must be a string or the cast throws. Titles other than the three
					// listed leave type unchanged but are still shown.
					string title = (string)(msg.Param);
					if(title.Equals("注册"))
					{
						type=1;
					}else if(title.Equals("登录"))
					{
						type=2;
					}else if(title.Equals("绑定网关"))
					{
						type=3;
					}
					mView.ShowTitle (title);
					break;
				case UIMessageType.UI_TopView_Hide:
					mView.Hide();
					break;
				case UIMessageType.UI_TopView_Show:
					mView.Show();
					break;
				}
			}
		}
		private void GetMsg_CloseSettingButton(MobaMessage msg)
		{
			if (msg != null) {
				// Sets the flag to true rather than flipping it, so the next account click opens
				// the panel whatever state it was in.
				isOnClick = true;
				mView.TpPlay (false);
			}
		}
		public override void Destroy ()
		{			
			base.Destroy ();
		}
    }
}
