/*
 * Builds a furniture catalogue panel: category tabs come from toggleList, and buttons come from
 * DataList padded with empty entries. The padding starts each category on a row of three and gives
 * the last category at least ten slots. newdataList and buttonList share indexes, and the press
 * and insert handlers rely on this. Holding a button for 0.4 seconds without dragging fades
 * DeviceView and sends that single model for placement. A short press opens the button's count
 * slider. The insert button sends every model, repeated by its count, and opens LineView.
 */
using System.Collections;
using System.Collections.Generic;
using DorreZa.Net;
using UnityEngine;
using DorreZa.Message;

namespace DorreZa.Core.View
{
    public class FurnitureView : BaseView<FurnitureView>
    {
        private UIFurnitureView mView;

        /// <summary>
        /// Makes EndTweenAlphaFunction act once per long press; CheckPressTime sets it and the
        /// callback clears it.
        /// </summary>
        private bool first = true;

        override public ViewLayer layerType { get { return ViewLayer.BaseLayer; } }
        override public bool IsStatic { get { return false; } }
        override public bool IsFullUI { get { return false; } }
        override public bool isDestroy { get { return true; } }
        override public string url { get { return "Prefab/UI/Scene/FurnitureView"; } }
        override public string viewName { get { return "FurnitureView"; } }
        override public bool isAssetbundle { get { return false; } }
        override public bool isLoadFromConfig { get { return false;} }
        override public ViewType viewType { get { return ViewType.NormalView; } }

        /// <summary>
        /// toggleList and DataList must be filled before Init, which builds the tabs and buttons
        /// from them; if either is null or empty, that part is skipped.
        /// </summary>
        public List<FurnitureType> toggleList;
        public List<RM> DataList;
        private List<RM> newdataList;
        /// <summary>
        /// Press timing shared between the press handler and the CheckPressTime coroutine.
        /// </summary>
        private float timePressStart;
        private float timePressEnd;
        private bool press;
        /// <summary>
        /// Handle of the running press coroutine, kept so RegisterUpdateHandler can stop it.
        /// </summary>
        private Task task;
        private List<string> insertList;
        private Dictionary<string, int> insertDic;
        private int newIndex;
        private CoroutineManager mCoroutineManager = new CoroutineManager();

        private List<UIFurnitureButton> buttonList = new List<UIFurnitureButton>();

        public FurnitureView()
        {
        }

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UIFurnitureView>();
            mView.SetSerchButtonOnClick(onClickSerchButton);
            mView.SetInsertButtonOnClick(onClickInsertButton);
            CreateTabs();
            CreateFurnitures();
        }

        protected override void HandleAfterOpenView()
        {
        }

        protected override void HandleBeforeCloseView()
        {
        }

        public override void RegisterUpdateHandler()
        {
            // Each time the handlers are registered, open sliders are closed, insert state is
            // reset and any pending long-press check is stopped before listening.
            for (int i = 0; i < buttonList.Count; i++)
                buttonList[i].CloseSlider();
			mView.InitInsert();
            if (task != null)
                mCoroutineManager.StopCoroutine(task);
            UIMessageManager.AddListener(UIMessageType.UI_Finish_Furniture, new MobaMessageFunc(GetMsg_UI_Finish_Furniture));
        }

        public override void CancelUpdateHandler()
        {
            UIMessageManager.RemoveListener(UIMessageType.UI_Finish_Furniture, new MobaMessageFunc(GetMsg_UI_Finish_Furniture));
        }

        public override void Update()
        {
        }

        public override void Destroy()
        {
            buttonList.Clear();
            base.Destroy();
        }

        private void CreateTabs()
        {
            if (toggleList != null && toggleList.Count > 0)
            {
                mView.CreateButton(toggleList, onClickToggleButton);
            }
        }

        private void CreateFurnitures()
        {
            InsertNullFurnitures();
            if (DataList != null && DataList.Count > 0)
            {
				mView.CreateFurnitures(newdataList, onClickFurnitureButton, onPressFurnitureButton, buttonList);
            }
        }

		/// <summary>
		/// With an empty DataList, newdataList stays unset and the loop does not run.
		/// </summary>
		private void InsertNullFurnitures()
		{
			if (DataList == null)
				return;
			if (DataList != null && DataList.Count > 0)
				newdataList = new List<RM>(DataList);
			// One shared RM instance fills every padding slot.
			RM nullData = new RM();
			int count = 0;
			int total = 0;
			for (int i = 0; i < DataList.Count; i++)
			{
				string firstType = DataList[i].TopName;
				string topName = string.Empty;
				if (i == 0)
				{
					topName = DataList [i].TopName;
				}
				else
				{
					topName = DataList[i - 1].TopName;
				}
				if (topName != firstType)
				{
					// Pads to the next multiple of three at each category change. For A,A,B the
					// change at i=2 with count 0 gives 3-2%3=1, so one empty entry goes in and B
					// starts at index 3. A remainder of 0 gives 3 and inserts nothing.
					int insertNum = 3- (i + count) %3;
					if(insertNum != 0 && insertNum != 3)
					{
						for (int k = 0; k < insertNum; k++)
						{
							newdataList.Insert((i + count), nullData);
						}
						count += insertNum;
					}
				}
				// After the last entry, its category is counted and 10-total empty entries are
				// appended after it. A last category of 4 gets 6, and a category of 10 or more
				// gets none.
				if (i == DataList.Count - 1)
				{
					for (int j = 0; j < DataList.Count; j++)
					{
						if (DataList [j].TopName == firstType) 
						{
							total++;
						}
					}
					for (int k = 0; k < (10 - total); k++)
					{
						newdataList.Insert((i + 1 + count), nullData);
					}
				}
			}
		}

        private void GetMsg_UI_Finish_Furniture(MobaMessage msg)
        {
            if (msg != null)
            {
                // Any non-null finish message fades DeviceView back in and closes ControlView.
                Singleton<DeviceView>.Instance.StartTweenAlpha(null);
                Singleton<ControlView>.Instance.CloseView(true);
            }
        }

        void onClickToggleButton(GameObject go)
        {
            var parameter = UIEventListener.Get(go).parameter as string;
            mView.SelectToggleKuang(go);
			mView.InitButton (buttonList);
            if (newdataList != null && newdataList.Count != 0)
            {              
                mView.SelectToggle(newdataList, buttonList, parameter);
            }
        }

        void onClickFurnitureButton(GameObject go)
        {
        }

		void onPressFurnitureButton(GameObject go, bool _onPress)
		{
			// Presses are ignored while the list is being dragged.
			if (mView.isOnDrag)
				return;
			var parameter = UIEventListener.Get(go).parameter as string;
			// The button's GameObject name is its index into buttonList and newdataList.
			int index = int.Parse((go).name);
			if (_onPress)
			{
				press = true;
				timePressStart = Time.time;
				timePressEnd = 0;
				task = mCoroutineManager.StartCoroutine(CheckPressTime(parameter, index), true);
			}
			else
			{
				press = false;
                // timePressEnd is the last elapsed time sampled by the coroutine in 0.1-second
                // steps, so it trails the real hold time; a release sampled under 0.2 seconds with
                // no drag counts as a tap.
                if (timePressEnd < 0.2f && !mView.myDrag && !mView.isOnDrag)
                {
                    buttonList[index].InitSlider();
				}
				timePressEnd = 0;
			}
			// The drag flag is cleared on both press and release.
			mView.myDrag = false;
		}

		IEnumerator CheckPressTime(string name, int index)
		{
			newIndex = index;
			while (press)
			{
				timePressEnd = Time.time - timePressStart;
                // At 0.4 seconds the press is handed over: press is cleared so the loop ends, and
                // insertList holds just the pressed button's model name for the fade callback.
                if (timePressEnd >= 0.4f && !mView.myDrag && !mView.isOnDrag)
				{
					first = true;
					press = false;
                    Singleton<DeviceView>.Instance.EndTweenAlpha(new EventDelegate.Callback(EndTweenAlphaFunction));
					insertList = new List<string>();
					insertList.Add(newdataList[newIndex].ModelFileName);
					break;
				}
				yield return new WaitForSeconds(0.1f);
			}
		}

		void EndTweenAlphaFunction()
		{
			if (first)
			{
				// If the button was already released when the fade ends, Make2D is told via
				// leaveEarly.
				if (!mView.OnPress)
					Make2D.m_Instance.leaveEarly = true;
				UIMessageManager.SendMsg(UIMessageType.UI_Create_Furniture_OnPress, insertList, 0f);
				Singleton<LineView>.Instance.OpenView();
				first = false;
			}
		}

        void onClickSerchButton(GameObject go)
        {
            mView.SerchDataList(newdataList, buttonList);
        }

        void onClickInsertButton(GameObject go)
        {
            insertDic = new Dictionary<string, int>();
            insertList = new List<string>();
            for (int i = 0; i < buttonList.Count; i++)
            {
                if (buttonList[i].GetCount() > 0)
                {
                    // Dictionary.Add throws if two buttons with positive counts share a
                    // ModelFileName.
                    insertDic.Add(newdataList[i].ModelFileName, buttonList[i].GetCount());
                }
            }
            // Each model name is repeated by its count; counts A=2 and B=1 give a list with A
            // twice and B once.
            foreach (KeyValuePair<string, int> kv in insertDic)
            {
                for (int i = 0; i < kv.Value; i++)
                {
                    insertList.Add(kv.Key);
                }
            }
            UIMessageManager.SendMsg(UIMessageType.UI_Create_Furniture_OnClick, insertList, 0f);
            Singleton<LineView>.Instance.OpenView();
        }

        void onClickCloseButton(GameObject go)
        {
            // Closes this panel and DeviceView together.
            CloseView(true);
			Singleton<DeviceView>.Instance.CloseView (true);
        }
    }
}
