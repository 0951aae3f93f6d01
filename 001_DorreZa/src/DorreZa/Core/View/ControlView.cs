/*
 * Acts as the floating toolbar for the item currently selected in the Make2D editor singleton.
 * Init binds each UIControlView button to a press handler here, and every handler uses
 * Make2D.m_Instance.selectItem as a key into ItemDic to reach the selected GameObject. A
 * press-down first raises Make2D's useNGUI flag and then acts. On release, a handler either clears
 * the flag after a coroutine yield, or clears it at once and closes this toolbar. SetType picks
 * which button layer is shown and syncs the lock sprite with the selected item's saved lock state.
 */
using UnityEngine;
using System.Collections;
using DorreZa.Net;
using DorreZa.Message;

namespace DorreZa.Core.View
{
    public class ControlView : BaseView<ControlView>
    {
        private UIControlView mView;
        /// <summary>
        /// Running horizontal offset for copies: each copy adds the selected item's width, and it
        /// goes back to 0 only in RegisterUpdateHandler.
        /// </summary>
        private float width;
        /// <summary>
        /// Runs OffNGUI on release, so useNGUI is cleared after a yield rather than inside the
        /// press callback.
        /// </summary>
        private CoroutineManager mCoroutineManager = new CoroutineManager();
        /// <summary>
        /// This and the following overrides return constants that BaseView reads: base layer, not
        /// static, not full-screen, isDestroy false, loaded from the url path rather than from an
        /// asset bundle or config.
        /// </summary>
        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.BaseLayer;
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
                return false;
            }
        }

        public override string url
        {
            get
            {
                return "Prefab/UI/Scene/ControlView";
            }
        }

        public override string viewName
        {
            get
            {
                return "ControlView";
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

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");

            // The UIControlView must sit on this same GameObject; its setters assign rather than
            // add callbacks, so a second Init would only rebind the same handlers.
            mView = gameObject.GetComponent<UIControlView>();
            mView.SetBtnInfoOnPress(BtnInfoOnPress);
            mView.SetBtnCopyOnPress(BtnCopyOnPress);
            mView.SetBtnDeleteOnPress(BtnDeleteOnPress);
            mView.SetBtnLockOnPress(BtnLockOnPress);
            mView.SetBtnDeviceInfoOnPress(BtnDeviceInfoOnPress);
            mView.SetBtnDeviceDelOnPress(BtnDeviceDelOnPress);
            mView.SetBtnDeviceLockPress(BtnDeviceLockPress);
            mView.SetBtnFloorInfoPress(BtnFloorInfoOnPress);
        }

        protected override void HandleAfterOpenView()
        {

        }

        protected override void HandleBeforeCloseView()
        {

        }

        public override void RegisterUpdateHandler()
        {
            // Because width is reset here, copy offsets start again from the selected item each
            // time the handlers are registered.
            width = 0;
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

        private void OnNGUI()
        {
            // With no editor instance this returns without touching anything.
            if (Make2D.m_Instance == null)
                return;
            Make2D.m_Instance.useNGUI = true;
        }

        IEnumerator OffNGUI()
        {
            // A zero-second wait still suspends the coroutine, so the flag is cleared on a later
            // frame, not during the release event itself.
            yield return new WaitForSeconds(0);
            if (Make2D.m_Instance != null)
            {
                Make2D.m_Instance.useNGUI = false;
            }
        }

        private void BtnInfoOnPress(GameObject go, bool press)
        {
            if (press)
            {
                OnNGUI();
                // The selection key itself, not the GameObject, is handed to the furniture info
                // view.
                Singleton<FurnitureInfoView>.Instance.InitItem(Make2D.m_Instance.selectItem);
            }
            else
            {
                mCoroutineManager.StartCoroutine(OffNGUI(), true);
            }
        }

        private void BtnCopyOnPress(GameObject go, bool press)
        {
            if (press)
            {
                OnNGUI();
                RectTransform tempRect = Make2D.m_Instance.ItemDic[Make2D.m_Instance.selectItem].GetComponent<RectTransform>();
                // Only items tagged "furniture" are copied; for any other tag the press just
                // raises useNGUI.
                if (tempRect.tag == "furniture")
                {
                    Vector2 pos = tempRect.anchoredPosition;
                    // Example: an item 100 wide at x = 40 gives a first copy at x = 140 and,
                    // without a reset, a second at x = 240, because each offset is measured from
                    // the selected item's position while it stays selected.
                    width += Make2D.m_Instance.ItemDic[Make2D.m_Instance.selectItem].GetComponent<RectTransform>().sizeDelta.x;
                    // The copy reuses the item's data name and keeps the original y; the null
                    // third argument is passed to AddItem as is.
                    GameObject newGo = Make2D.m_Instance.AddItem(Make2D.m_Instance.ItemDic[Make2D.m_Instance.selectItem].GetComponent<Furniture>().itemData.name, new Vector2(pos.x + width, pos.y), null);
                    // Rotation is copied twice, to the transform and to itemData.Angle, so the
                    // stored angle matches what is drawn.
                    newGo.GetComponent<RectTransform>().localEulerAngles = tempRect.localEulerAngles;
                    newGo.GetComponent<Furniture>().itemData.Angle = tempRect.localEulerAngles.z;
                }
            }
            else
            {
                mCoroutineManager.StartCoroutine(OffNGUI(), true);
            }
        }

        private void BtnDeleteOnPress(GameObject go, bool press)
        {
            if (press)
            {
                OnNGUI();
                // The item is removed on press-down. The release does not defer: it clears the
                // flag at once and closes the toolbar.
                Make2D.m_Instance.RemoveItem(Make2D.m_Instance.selectItem);
            }
            else
            {
                Make2D.m_Instance.useNGUI = false;
                CloseView(true);
            }
        }

        private void BtnLockOnPress(GameObject go, bool press)
        {
            if (press)
            {
                OnNGUI();

                GameObject newGo = Make2D.m_Instance.ItemDic[Make2D.m_Instance.selectItem];

                // Toggling applies only to tag "furniture"; the sprite then shows the new state,
                // "lock_info" when now locked and "unlock_info" otherwise.
                if (newGo.tag == "furniture")
                {
                    Furniture furniture = newGo.GetComponent<Furniture>();

                    furniture.itemData.isLock = !furniture.itemData.isLock;

                    if (furniture.itemData.isLock)
                    {
                        mView.SpriteLock.spriteName = "lock_info";
                    }
                    else
                    {
                        mView.SpriteLock.spriteName = "unlock_info";
                    }
                }
            }
            else
            {
                Make2D.m_Instance.useNGUI = false;
                CloseView(true);
            }
        }

        private void BtnDeviceInfoOnPress(GameObject go, bool press)
        {
            if (press)
            {
                OnNGUI();
                // The selected item's device ID is passed to DeviceInfoView, which uses it as its
                // key into DeviceAttr.DeviceData.
                Singleton<DeviceInfoView>.Instance.ShowDeviceInfo(Make2D.m_Instance.ItemDic[Make2D.m_Instance.selectItem].GetComponent<Furniture>().deviceData.deviceID);
            }
            else
            {
                mCoroutineManager.StartCoroutine(OffNGUI(), true);
            }
        }

        private void BtnDeviceDelOnPress(GameObject go, bool press)
        {
            if (press)
            {
                OnNGUI();
                // Uses the same pattern as BtnDeleteOnPress, remove on press and close on release,
                // here for device items.
                Make2D.m_Instance.RemoveItem(Make2D.m_Instance.selectItem);
            }
            else
            {
                Make2D.m_Instance.useNGUI = false;
                CloseView(true);
            }
        }

        private void BtnDeviceLockPress(GameObject go, bool press)
        {
            if (press)
            {
                OnNGUI();
                GameObject newGo = Make2D.m_Instance.ItemDic[Make2D.m_Instance.selectItem];

                // Mirrors BtnLockOnPress, but for tag "device": it toggles deviceData.isLock and
                // SpriteDeviceLock.
                if (newGo.tag == "device")
                {
                    Furniture furniture = newGo.GetComponent<Furniture>();

                    furniture.deviceData.isLock = !furniture.deviceData.isLock;

                    if (furniture.deviceData.isLock)
                    {
                        mView.SpriteDeviceLock.spriteName = "lock_info";
                    }
                    else
                    {
                        mView.SpriteDeviceLock.spriteName = "unlock_info";
                    }

                }
            }
            else
            {
                Make2D.m_Instance.useNGUI = false;
                CloseView(true);
            }
        }

        private void BtnFloorInfoOnPress(GameObject go, bool press)
        {
            if (press)
            {
                OnNGUI();
                // Only press-down is handled. It opens FloorInfoView with the mesh entry at
                // Make2D's meshIndex and closes the toolbar right away.
                Singleton<FloorInfoView>.Instance.InitView(BlackBoard.meshDataList[Make2D.m_Instance.meshIndex]);
                CloseView(true);
            }
        }

        public void SetType(int type)
        {
            // The layer switch comes first. Type 2 skips the selection lookup, so ItemDic is not
            // read for it.
            mView.SetType(type);

            if (type == 0 || type == 1)
            {
                GameObject newGo = Make2D.m_Instance.ItemDic[Make2D.m_Instance.selectItem];
                Furniture furniture = newGo.GetComponent<Furniture>();

                // Any tag other than "furniture" is treated as a device here, so SpriteDeviceLock
                // follows deviceData.isLock.
                if (newGo.tag == "furniture")
                {
                    if (furniture.itemData.isLock)
                    {
                        mView.SpriteLock.spriteName = "lock_info";
                    }
                    else
                    {
                        mView.SpriteLock.spriteName = "unlock_info";
                    }
                }
                else
                {
                    if (furniture.deviceData.isLock)
                    {
                        mView.SpriteDeviceLock.spriteName = "lock_info";
                    }
                    else
                    {
                        mView.SpriteDeviceLock.spriteName = "unlock_info";
                    }
                }
            }
        }
    }
}
