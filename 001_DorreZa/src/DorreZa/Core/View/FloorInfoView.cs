/*
 * Edits one floor entry of BlackBoard.meshDataList, the one at Make2D.m_Instance.meshIndex.
 * InitView opens the view and fills the rotate and scale fields from a MeshData. Init wires the
 * buttons and raises Make2D's useNGUI flag. Pressing a close button writes the parsed values back;
 * releasing it clears useNGUI and closes the view a frame later. A color button sets the entry's
 * style from its own name, snapshots the list into lastMeshDataList and redraws through Make2D.
 */
using System;
using UnityEngine;
using System.Collections;
using DorreZa.Message;
using DorreZa.Net;

namespace DorreZa.Core.View
{
	public class FloorInfoView : BaseView<FloorInfoView>
	{
		UIFloorInfoView mView;
		string accountName;

		CoroutineManager mCoroutineManager = new CoroutineManager();

		/// <summary>
		/// Name of the last clicked color button. It must be an integer string because it is parsed
		/// into the mesh style.
		/// </summary>
		string styleIndex;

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
			get{ return "Prefab/UI/Scene/FloorInfoView"; }
		}

		public override string viewName
		{
			get{ return "FloorInfoView"; }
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
			mView = this.gameObject.GetComponent<UIFloorInfoView>();
			OnNGUI();
			mView.SetBtnStyleOnClick(BtnStyleOnClick);
			mView.SetBtnCloseOnPress(BtnCloseOnPress);
			mView.SetBtnClose2OnPress(BtnCloseOnPress);
			mView.SetBtnBackOnClick(BtnBackOnClick);
			// SetBtnColors indexes BtnColors directly, so the prefab needs at least 16 color
			// buttons or this loop throws.
			for (int i = 0; i < 16; i++)
			{
				mView.SetBtnColors(i, BtnColorsOnClick);
			}
		}

		protected override void HandleAfterOpenView()
		{
			mView.ShowInfo1();
		}

		protected override void HandleBeforeCloseView()
		{
		}

		public override void RegisterUpdateHandler()
		{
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

		private void BtnStyleOnClick(GameObject go)
		{
			mView.ShowInfo2();
		}

		private void BtnCloseOnPress(GameObject go, bool press)
		{
			// On press down, the input text is written into the mesh; empty or non-numeric input
			// keeps the value it had. On release, closing is deferred.
			if (press)
			{
				float angel, scale;
				if (float.TryParse(mView.GetInputRotate(), out angel))
					BlackBoard.meshDataList[Make2D.m_Instance.meshIndex].angel = angel;
				if (float.TryParse(mView.GetInputScale(), out scale))
					BlackBoard.meshDataList[Make2D.m_Instance.meshIndex].scale = scale;
				return;
			}
			mCoroutineManager.StartCoroutine(OffNGUI(), true);
		}

		private void BtnBackOnClick(GameObject go)
		{
			mView.ShowInfo1();
		}

		private void BtnColorsOnClick(GameObject go)
		{
			// int.Parse throws on a button name that is not a whole number, after the marker has
			// moved but before the style is written.
			styleIndex = go.name;
			Vector3 pos = go.transform.localPosition;
			// The marker sits at the button's local position shifted by -390 on x and +8 on y. A
			// button at (400, 20, 0) puts it at (10, 28, 0).
			mView.SetTagTF(new Vector3(pos.x - 390f, pos.y + 8f, pos.z));

			BlackBoard.meshDataList[Make2D.m_Instance.meshIndex].style = int.Parse(styleIndex);
			// A new list holding the current elements, so later adds or removals on meshDataList
			// do not change this copy.
			BlackBoard.lastMeshDataList = new System.Collections.Generic.List<MeshData>(BlackBoard.meshDataList);
			Make2D.m_Instance.DrawMesh();
		}
		#endregion

		#region Logic

		void OnNGUI()
		{
			if (Make2D.m_Instance == null)
				return;
			Make2D.m_Instance.useNGUI = true;
		}

		IEnumerator OffNGUI()
		{
			yield return new WaitForEndOfFrame();
			// When no Make2D instance exists, the view stays open.
			if (Make2D.m_Instance != null)
			{
				Make2D.m_Instance.useNGUI = false;
				CloseView();
			}
		}
		#endregion

		public void InitView(MeshData data)
		{
			OpenView();
			mView.InitFloor(data);
		}
	}
}
