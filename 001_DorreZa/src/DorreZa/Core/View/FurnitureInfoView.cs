/*
 * Shows the details of one placed item from Make2D's ItemDic and writes the edited lock flag,
 * label and angle back when the view closes. InitItem opens the view, looks the item up by key and
 * picks a layout from the item's top type name: 2 with two port rows for Lamp, 1 with one port row
 * for Electric, Curtain, Kitchen, Window and Door, and 0 with none otherwise. It then fills the
 * size, picture, lock, label and angle. The key and Furniture it saves are what the close handler
 * and the port buttons act on later, so InitItem must run before either is clicked.
 */
using DorreZa.Net;
using UnityEngine;

namespace DorreZa.Core.View
{
    public class FurnitureInfoView : BaseView<FurnitureInfoView>
    {
        override public ViewLayer layerType { get { return ViewLayer.BaseLayer; } }
        override public bool IsStatic { get { return false; } }
        override public bool IsFullUI { get { return true; } }
        override public bool isDestroy { get { return true; } }
        override public string url { get { return "Prefab/UI/Scene/FurnitureInfoView"; } }
        override public string viewName { get { return "FurnitureInfoView"; } }
        override public bool isAssetbundle { get { return false; } }
        override public bool isLoadFromConfig { get { return false;} }
        override public ViewType viewType { get { return ViewType.NormalView; } }

        /// <summary>
        /// Fetched in Init from the prefab's component; every later call on the view goes through
        /// it.
        /// </summary>
        private UIFurnitureInfoView mView;
        /// <summary>
        /// Key saved by InitItem; the close handler uses it to look the same item up again.
        /// </summary>
        private int itemKey;
        private GameObject itemGO;
        /// <summary>
        /// Furniture of the item last passed to InitItem; the port buttons clear bindings on it.
        /// </summary>
        private Furniture curFurniture;
        private CoroutineManager mCoroutineManager = new CoroutineManager();

        public FurnitureInfoView()
        {
        }

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UIFurnitureInfoView>();
            mView.SetCloseButtonOnClick(onClickCloseButton);
        }

        protected override void HandleAfterOpenView()
        {
            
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

        public void InitItem(int key)
        {
            OpenView();
            itemKey = key;
            curFurniture = Make2D.m_Instance.ItemDic[itemKey].GetComponent<Furniture>();
            
            // Every power image gets a button wired to the same handler, which tells the buttons
            // apart by their parent's name.
            for (int i = 0; i < curFurniture.powerImages.Count; i++)
				mView.SetDeviceBtnOnClick(i, DeviceBtnOnClick);
            itemGO = Make2D.m_Instance.ItemDic[key];
            // Only objects tagged "furniture" are read; for other tags this call leaves the view's
            // fields untouched.
            if (itemGO.tag == "furniture")
            {
                string type = LineTools.GetItemAttr(curFurniture.itemData.name).TopTypename;
                Furniture curItem = Make2D.m_Instance.ItemDic[key].GetComponent<Furniture>();
                // A lamp has two ports: row 0 follows itemData.portData and row 1 follows
                // itemData.powerLightData, but the name shown comes from the FurniturePort on
                // powerImages[0] or [1].
                if (type == "Lamp")
                {
					mView.SetType(2);
					// A bound port shows the disconnect caption and the endpoint name; an unbound
					// one shows the unbound text in both places.
					if (curItem.itemData.portData != null)
					{
						mView.SetDeviceBtnName(0, "解除连接");
						mView.SetDeviceName(0, curItem.powerImages[0].GetComponent<FurniturePort>().portData.epName);
					}
					else
					{
						mView.SetDeviceBtnName(0, "未绑定");
						mView.SetDeviceName(0, "未绑定");
					}
                    if (curItem.itemData.powerLightData != null)
					{
						mView.SetDeviceBtnName(1, "解除连接");
						mView.SetDeviceName(1, curItem.powerImages[1].GetComponent<FurniturePort>().portData.epName);
					}
					else
					{
						mView.SetDeviceBtnName(1, "未绑定");
						mView.SetDeviceName(1, "未绑定");
					}
                }
				else if (type == "Electric"
	                    || type == "Curtain"
	                    || type == "Kitchen"
	                    || type == "Window"
	                    || type == "Door")
				{
                    // Single-port types use only row 0, bound by itemData.portData.
                    mView.SetType(1);
                    if (curItem.itemData.portData != null)
					{
						mView.SetDeviceBtnName(0, "解除连接");
						mView.SetDeviceName(0, curItem.powerImages[0].GetComponent<FurniturePort>().portData.epName);
					}
					else
					{
						mView.SetDeviceBtnName(0, "未绑定");
						mView.SetDeviceName(0, "未绑定");
					}
				}
                else
				{
					// Any other type shows no port rows.
					mView.SetType(0);
				}
				string name = curFurniture.itemData.name;
                // Sizes and angle become strings by concatenating string.Empty; the picture is
                // loaded from the attribute's MapFileName.
                mView.UpdateInfo(LineTools.GetItemAttr(name).GoodsName,
                                 LineTools.GetItemAttr(name).Length + string.Empty,
                                 LineTools.GetItemAttr(name).Width + string.Empty,
                                 LineTools.GetItemAttr(name).Height + string.Empty,
                                 LoadModelImageResources.GetTexture(LineTools.GetItemAttr(name).MapFileName),
                                 curFurniture.itemData.isLock,
                                 curFurniture.itemData.Label,
                                 curFurniture.itemData.Angle + string.Empty);
            }
        }

        void onClickCloseButton(GameObject go)
        {
            // The item is fetched again by the saved key, so the edits land on the item that
            // InitItem showed.
            itemGO = Make2D.m_Instance.ItemDic[itemKey];
            if (itemGO.tag == "furniture")
            {
                var curItem = itemGO.GetComponent<Furniture>();
                curItem.itemData.isLock = mView.GetIsLock();
                curItem.itemData.Label = mView.GetText();
                // Text that is not a number keeps the angle the item had.
                float angle;
                // Text that does not parse as a float leaves the stored angle unchanged.
                if (float.TryParse(mView.GetAngle(), out angle))
                    curItem.itemData.Angle = angle;
                // UpdateItem is called only after all three fields are written.
                Make2D.m_Instance.UpdateItem();
            }
			CloseView (true);
        }
        void DeviceBtnOnClick(GameObject go)
        {
            // Takes the parent's name from its seventh character on; button "1" maps to port index
            // 0 and "2" to port index 1, and any other value does nothing.
            var index = (go.transform.parent.name).Substring(6);
            if (index == "1")
            {
                // The first port is cleared whether or not it was bound: the sprite goes back to
                // GetPowerImage()[0], and the port data is nulled on both the FurniturePort and
                // itemData.
                curFurniture.powerImages[0].sprite = Make2D.m_Instance.GetPowerImage()[0];
                curFurniture.powerImages[0].GetComponent<FurniturePort>().portData = null;
                curFurniture.itemData.portData = null;
                mView.SetDeviceBtnName(0, "未绑定");
                mView.SetDeviceName(0, "未绑定");
            }
            else if (index == "2")
            {
                // The second port is cleared only when bound; RemoveLamp gets the port's object
                // before its sprite and port data are reset.
                if (curFurniture.powerImages[1].GetComponent<FurniturePort>().portData != null)
                {
                    Make2D.m_Instance.RemoveLamp(curFurniture.powerImages[1].gameObject);
                    curFurniture.powerImages[1].sprite = Make2D.m_Instance.GetPowerImage()[0];
                    curFurniture.powerImages[1].GetComponent<FurniturePort>().portData = null;
                    mView.SetDeviceBtnName(1, "未绑定");
                    mView.SetDeviceName(1, "未绑定");
                }
            }
        }
    }
}
