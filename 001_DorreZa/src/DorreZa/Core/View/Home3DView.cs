/*
 * Shows two buttons over the 3D home scene: one leads to the 2D drawing page, the other to the
 * Room scene. The X button is visible only while BlackBoard.ROOM_STATE is exactly "3D". From the
 * 3D state, the 2D button asks for confirmation and then sends a SwitchRoom request; ROOM_STATE
 * becomes "2D" and the Home scene loads only if that request succeeds. From any other state, the
 * 2D button copies the current data and loads the Home scene at once.
 */
using System;
using UnityEngine;
using DorreZa.Message;
using DorreZa.Net;

namespace DorreZa.Core.View
{
	public class Home3DView : BaseView<Home3DView>
	{
		UIHome3DView mView;
		CoroutineManager mCoroutineManager = new CoroutineManager();

		// 层级 
		public override ViewLayer layerType
		{
			get{ return ViewLayer.BaseLayer; }
		}
		// 是否是静态 
		public override bool IsStatic
		{
			get{ return false; }
		}
		// 是否是全屏UI 
		public override bool IsFullUI
		{
			get{ return true; }
		}
		
		// 是否是共享UI (如果为False，该界面内的对象，将要在场景切换时，被销毁)
		public override bool isDestroy
		{
			get{ return false; }
		}
		// UI预设路径 
		public override string url
		{
			get{ return "Prefab/UI/Scene/Home3DView"; }
		}
		
		public override string viewName
		{
			get{ return "Home3DView"; }
		}
		
		// 是否是AssetBundle形式的Prefab,如果是，则使用GUIManager.CreateGUI(Type type,string viewName)创建界面;否则使用CreateGUI(string moduleName,string url)创建
		public override bool isAssetbundle
		{
			get{ return false; }
		}
		// 是否通过配置文件的方式打开
		public override bool isLoadFromConfig
		{
			get{ return false; }
		}
		// 摄像机类型
		public override ViewType viewType
		{
			get{ return ViewType.NormalView; }
		}
		protected override void Init()
		{
			ClientLogger.Info(" ==>" + gameObject.name + " Init");
			mView = this.gameObject.GetComponent<UIHome3DView>();
			mView.SetBtn_2DOnClick(Btn_2DOnClick);
			mView.SetBtn_XOnClick(Btn_XOnClick);
		}

		protected override void HandleAfterOpenView()
		{
		}

		protected override void HandleBeforeCloseView()
		{
		}

		public override void RegisterUpdateHandler()
		{
			if(BlackBoard.ROOM_STATE == "3D")
			{
				mView.ShowBtn_X(true);
			}
			else
			{
				mView.ShowBtn_X(false);
			}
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

		#region UIListener
		public void Btn_2DOnClick(GameObject go)
		{
			if(BlackBoard.ROOM_STATE == "3D")
			{
				// ShowTwoButton receives the cancel and confirm handlers, and nothing changes
				// until one of them runs.
				Singleton<PopView>.Instance.ShowTwoButton("在此切换至2D绘制页面，下次进入将直接跳转到2D绘制页面!\n是否要继续!", "取消", "确认", OnClickCancel, onClickOk);
			}
			else
			{
				// These are the same steps the SwitchRoom success callback runs, without the state
				// change or the server request.
				BlackBoard.m_everyData = BlackBoard.cur_everyData;
				BlackBoard.isLoadData = true;
				Singleton<LoadView>.Instance.ShowLoading("2D");
				SceneManager.Instance.ChangeScene(SceneIndex.Home);
			}
			
		}

		void OnClickCancel()
		{
			// Cancel only closes the popup; ROOM_STATE and the scene stay as they were.
			Singleton<PopView>.Instance.CloseView();
		}

		void onClickOk()
		{
			// On failure the empty callback leaves ROOM_STATE at "3D" and the scene unchanged.
			new SwitchRoom(BlackBoard.SceneId, "2D")
			{
				successCallBack = (bool backObj)=>{
					BlackBoard.ROOM_STATE = "2D";
					BlackBoard.m_everyData = BlackBoard.cur_everyData;
					BlackBoard.isLoadData = true;
					Singleton<LoadView>.Instance.ShowLoading("2D");
					SceneManager.Instance.ChangeScene(SceneIndex.Home);
				},
				failedCallBack = (DorreZa.Net.webServiceErrorCode error)=>{
				}
			}.StartServiceDelegte();
		}

		public void Btn_XOnClick(GameObject go)
		{
			SceneManager.Instance.ChangeScene(SceneIndex.Room);
		}
		#endregion
	}
}
