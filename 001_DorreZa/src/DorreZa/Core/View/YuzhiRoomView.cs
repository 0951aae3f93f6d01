/*
 * Controls the preset room screen. Init requests the prefab room catalogue and this role's
 * gateways at once. The catalogue's success callback sorts the rooms by type and has
 * UIYuzhiRoomView build the page toggles and room tiles. A page toggle click highlights the chosen
 * button and filters the tiles. A room tile click fetches that room's data, writes it and several
 * flags to BlackBoard, and loads the Home scene. While open, the screen sets the top bar title and
 * closes on the top bar's back message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DorreZa;
using DorreZa.Message;
using DorreZa.Net;

namespace DorreZa.Core.View
{
	public class YuzhiRoomView:BaseView<YuzhiRoomView>
	{
		private UIYuzhiRoomView mView;
        /// <summary>
        /// Rooms sorted by type. Tiles are created in this order, and OnClickRooms relies on that
        /// same order.
        /// </summary>
        private List<PT> ptList;
		/// <summary>
		/// The role's gateways, also copied to GwView's singleton when they arrive.
		/// </summary>
		public List<GatewayList> GwDataList;
		private int roleId;
		private CoroutineManager mCoroutineManager = new CoroutineManager();

		private List<UIHuXingButton> buttonList = new  List<UIHuXingButton> ();
        public override ViewLayer layerType {
			get {
				return ViewLayer.BaseLayer;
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
				return "Prefab/UI/Room/YuzhiRoomView";
			}
		}

		public override string viewName{
			get{
				return "YuzhiRoomView";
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
			mView = gameObject.GetComponent<UIYuzhiRoomView>();
			roleId = PlayerPrefs.GetInt(TempData.roleId);
			UpdateRoom();
			GetGwData();
		}

		protected override void HandleAfterOpenView ()
		{
		}
		
		protected override void HandleBeforeCloseView ()
		{
		}

		public override void RegisterUpdateHandler ()
		{
			UIMessageManager.SendMsg (UIMessageType.UI_TopView_UpdateTitle, "选择户型", 0);
			UIMessageManager.AddListener (UIMessageType.UI_TopView_BackButton, GetMsg_UI_TopView_BackButton);
		}
		
		
		public override void CancelUpdateHandler ()
		{
			UIMessageManager.RemoveListener (UIMessageType.UI_TopView_BackButton, GetMsg_UI_TopView_BackButton);
		}
		
		public override void Update()
		{
		}

		public override void Destroy ()
		{
			buttonList.Clear();
			base.Destroy ();
		}
	
		private void UpdateRoom()
		{
			new PrefabRooms
			{
				successCallBack = delegate(PrefabRoomData backObj)
				{
					List<RT> RTData = backObj.RT;
					ptList = backObj.PT;
                    // Sorted in place before the tiles are built, so tile indices match ptList.
                    sort(ptList);
					mView.CreateButtons(RTData,buttonList,onClickButton);
					mView.CreateRooms(ptList,onClickRoomButton);
               },
				failedCallBack = delegate(webServiceErrorCode error)
				{
				}


			}.StartServiceDelegte();
		}

        private void sort(List<PT>data)
        {
            data.Sort((PT x, PT y)=>{
                return x.type.CompareTo(y.type);
            });
        }

		void GetMsg_UI_TopView_BackButton (MobaMessage msg)
		{
			if (msg!=null){
				CloseView(true);
			}

		}

		void onClickButton(GameObject go)
		{
			UIMessageManager.SendMsg(UIMessageType.UI_TopView_CloseSettingButton);
			string name = UIEventListener.Get(go).parameter as string;
			// The button name is its index, as set in CreateButtons, so it matches positions in
			// buttonList.
			int index = int.Parse(go.name);
			for (int i =0; i < buttonList.Count; i++) {
				if(i == index)
				{
					buttonList[i].SetUILabelColor(true);
				}else{
					buttonList[i].SetUILabelColor(false);
				}
			}
			mView.OnClickRooms(ptList,name);
		}

		void onClickRoomButton(GameObject go)
		{
			string name = UIEventListener.Get(go).parameter as string;
			new GetPrefabRoomData(name)
			{
				successCallBack = delegate(PrefabRoomDatas backObj)
				{
					// Room data and flags go to BlackBoard before the scene change, and the device
					// gateway id list is emptied.
					BlackBoard.ROOM_STATE = "2D";
					BlackBoard.m_everyData = backObj.EveryData;
					BlackBoard.SceneId = 0;
					BlackBoard.isLoadData = true;
					BlackBoard.device_gwIds.Clear();
					Singleton<LoadView>.Instance.ShowLoading("2D");
					SceneManager.Instance.ChangeScene(SceneIndex.Home,false);
				},
				failedCallBack = delegate(webServiceErrorCode error)
				{
				}
			}.StartServiceDelegte();

		}

		void GetGwData()
		{
			new GetGateway(roleId)
			{
				successCallBack = delegate(GatewayData backObj)
				{
					// On failure, both lists stay as they were.
					Singleton<GwView>.Instance.GwDataList = GwDataList = backObj.Device;
				},
				failedCallBack = delegate(webServiceErrorCode error)
				{
				}
			}.StartServiceDelegte();
		}
	}
}
