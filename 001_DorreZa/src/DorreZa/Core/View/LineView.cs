using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;
using DorreZa.Message;
using DorreZa.Net;
using DorreZa.Utils;

namespace DorreZa.Core.View
{
    /// <summary>
    /// Toolbar of the 2D editor (Home scene) over UILineView: the drawing tools, the settings panel, the catalogue, save,
    /// back and 3D, acting on Make2D. It also places what the catalogue sends (UI_Create_*) into the plan: clicked items
    /// in the middle of the screen, a long-pressed one under the finger, dragged until Make2D hands the toolbar back
    /// (canTouchUI).
    /// </summary>
    public class LineView : BaseView<LineView>
    {
        public override ViewLayer layerType { get { return ViewLayer.BaseLayer; } }
        public override bool IsStatic { get { return false; } }
        public override bool IsFullUI { get { return true; } }
        public override bool isDestroy { get { return false; } }
        public override string url { get { return "Prefab/UI/Scene/LineView"; } }
        public override string viewName { get { return "LineView"; } }
        public override bool isAssetbundle { get { return false; } }
        public override bool isLoadFromConfig { get { return false; } }
        public override ViewType viewType { get { return ViewType.NormalView; } }

        /// <summary>
        /// False while an item from the catalogue is dragged in: the toolbar ignores presses until Make2D sets it again.
        /// </summary>
        public bool canTouchUI = true;

        private UILineView mView;
        private bool isSettingOpen;
        private CoroutineManager mCoroutineManager = new CoroutineManager();

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UILineView>();

            mView.SetBtnBackOnPress(OnPressBack);
            mView.SetBtnRectOnPress(OnPressRect);
            mView.SetBtnWallOnPress(OnPressWall);
            mView.SetBtnSettingOnPress(OnPressSetting);
            mView.SetBtn3DOnPress(OnPress3D);
            mView.SetBtnSaveOnPress(OnPressSave);
            mView.SetButtonUploadOnPress(OnPressSave);
            mView.SetBtnPlusOnPress(OnPressPlus);
            mView.SetSetting_BtnClosePress(OnPressSettingClose);
            mView.SetSetting_BtnFuZhuOnClick(OnClickFuZhu);
            mView.SetSetting_BtnDaXiaoOnClick(OnClickDaXiao);
            mView.SetSetting_BtnZiYouOnClick(OnClickZiYou);
            mView.SetSetting_BtnXiFuOnClick(OnClickXiFu);
        }

        protected override void HandleAfterOpenView()
        {
            // Back in the editor, touches on the plan go to Make2D again.
            if (Make2D.m_Instance != null)
            {
                Make2D.m_Instance.useNGUI = false;
            }
            Update();
        }

        protected override void HandleBeforeCloseView()
        {
            mCoroutineManager.StopAllCoroutine();
        }

        public override void RegisterUpdateHandler()
        {
            UIMessageManager.AddListener(UIMessageType.UI_Create_Furniture_OnClick, GetMsg_UI_Create);
            UIMessageManager.AddListener(UIMessageType.UI_Create_Furniture_OnPress, GetMsg_UI_Create);
            UIMessageManager.AddListener(UIMessageType.UI_Create_Device_OnClick, GetMsg_UI_Create);
            UIMessageManager.AddListener(UIMessageType.UI_Create_Device_OnPress, GetMsg_UI_Create);
        }

        public override void CancelUpdateHandler()
        {
            UIMessageManager.RemoveListener(UIMessageType.UI_Create_Furniture_OnClick, GetMsg_UI_Create);
            UIMessageManager.RemoveListener(UIMessageType.UI_Create_Furniture_OnPress, GetMsg_UI_Create);
            UIMessageManager.RemoveListener(UIMessageType.UI_Create_Device_OnClick, GetMsg_UI_Create);
            UIMessageManager.RemoveListener(UIMessageType.UI_Create_Device_OnPress, GetMsg_UI_Create);
        }

        /// <summary>
        /// Shows the plan's total area as the editor's settings have it.
        /// </summary>
        public override void Update()
        {
            if (Make2D.m_Instance != null)
            {
                mView.SetLabelArea(Make2D.m_Instance.GetTotalArea());
                mView.showLabelArea(Make2D.m_Instance.showArea);
            }
        }

        public override void Destroy()
        {
            isSettingOpen = false;
            canTouchUI = true;
            base.Destroy();
        }

        public void SetArea(float area)
        {
            // mView is assigned only in Init, so an area drawn before the view opens is shown when it opens.
            if (mView != null)
            {
                mView.SetLabelArea(area);
            }
        }

        #region 工具栏

        /// <summary>
        /// While a toolbar button is held the touch belongs to the UI (Make2D.useNGUI); the button acts on release, a
        /// frame before the plan takes touches again. Returns whether to act.
        /// </summary>
        private bool OnToolbarPress(bool press)
        {
            if (!canTouchUI || Make2D.m_Instance == null)
            {
                return false;
            }
            if (press)
            {
                Make2D.m_Instance.useNGUI = true;
                return false;
            }
            mCoroutineManager.StartCoroutine(OffNGUI(), true);
            return true;
        }

        IEnumerator OffNGUI()
        {
            yield return new WaitForSeconds(0);
            if (Make2D.m_Instance != null)
            {
                Make2D.m_Instance.useNGUI = false;
            }
        }

        private void OnPressBack(GameObject go, bool press)
        {
            if (OnToolbarPress(press))
            {
                SceneManager.Instance.ChangeScene(SceneIndex.Room);
            }
        }

        private void OnPressRect(GameObject go, bool press)
        {
            if (OnToolbarPress(press))
            {
                SetDrawType(Make2D.DrawType.Rect);
            }
        }

        private void OnPressWall(GameObject go, bool press)
        {
            if (OnToolbarPress(press))
            {
                SetDrawType(Make2D.DrawType.Wall);
            }
        }

        private void SetDrawType(Make2D.DrawType type)
        {
            // last_drawType too, since Make2D goes back to it after a pinch or a placed item.
            Make2D.m_Instance.drawType = type;
            Make2D.m_Instance.last_drawType = type;
            mView.SetRectBtnSelected(type == Make2D.DrawType.Rect);
            mView.SetLineBtnSelected(type == Make2D.DrawType.Wall);
        }

        /// <summary>
        /// The devices' live state follows the room's gateways; the cloud keeps the room in 3D (a new room, SceneId 0, is not
        /// there yet), then Make2D's Update starts Go3D once the room state is "3D" and both loading stages of the plan are over.
        /// </summary>
        private void OnPress3D(GameObject go, bool press)
        {
            if (!OnToolbarPress(press))
            {
                return;
            }
            Make2D.m_Instance.Save_gwID();
            if (BlackBoard.SceneId == 0)
            {
                BlackBoard.ROOM_STATE = "3D";
                return;
            }
            new SwitchRoom(BlackBoard.SceneId, "3D")
            {
                successCallBack = (bool backObj) =>
                {
                    BlackBoard.ROOM_STATE = "3D";
                },
                failedCallBack = ShowError
            }.StartServiceDelegte();
        }

        /// <summary>
        /// Saves the plan and the gateways of its devices to the room in the cloud (a new room gets its id there), then
        /// the room's picture: the screen at the end of the frame.
        /// </summary>
        private void OnPressSave(GameObject go, bool press)
        {
            if (!OnToolbarPress(press))
            {
                return;
            }
            int roleId = PlayerPrefs.GetInt(TempData.roleId);
            Make2D.m_Instance.Save_gwID();
            new SetRoomData(roleId, BlackBoard.SceneId, BlackBoard.device_gwIds, BlackBoard.ROOM_STATE, Make2D.m_Instance.SaveEveryDataString())
            {
                successCallBack = (SceneId backObj) =>
                {
                    BlackBoard.SceneId = backObj.sceneId;
                    Singleton<TipView>.Instance.Show(MsgUtils.GetSuccess("ResolveUp", string.Empty), 2.0f);
                    mCoroutineManager.StartCoroutine(UploadPicture(roleId, backObj.sceneId), true);
                },
                failedCallBack = ShowError
            }.StartServiceDelegte();
        }

        IEnumerator UploadPicture(int roleId, int sceneId)
        {
            yield return new WaitForEndOfFrame();
            Texture2D picture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            picture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            picture.Apply();
            new SetRoomTex(roleId, sceneId, picture.EncodeToPNG())
            {
                successCallBack = (bool backObj) =>
                {
                    Singleton<TipView>.Instance.Show(MsgUtils.GetSuccess("ScenesMap", string.Empty), 2.0f);
                },
                failedCallBack = ShowError
            }.StartServiceDelegte();
        }

        private void ShowError(webServiceErrorCode error)
        {
            Singleton<TipView>.Instance.Show(MsgUtils.GetError(((int)error).ToString()), 2.0f);
        }

        /// <summary>
        /// Opens the catalogue; touches stay with the UI until the editor opens again.
        /// </summary>
        private void OnPressPlus(GameObject go, bool press)
        {
            if (!canTouchUI || Make2D.m_Instance == null)
            {
                return;
            }
            Make2D.m_Instance.useNGUI = true;
            if (!press)
            {
                Singleton<DeviceView>.Instance.OpenView();
            }
        }

        #endregion

        #region 设置

        /// <summary>
        /// The settings panel opens with the editor's settings (kept ones are loaded when the editor starts); touches
        /// stay with the UI while it is open.
        /// </summary>
        private void OnPressSetting(GameObject go, bool press)
        {
            if (!canTouchUI || Make2D.m_Instance == null)
            {
                return;
            }
            Make2D.m_Instance.useNGUI = true;
            if (press)
            {
                return;
            }
            if (isSettingOpen)
            {
                CloseSetting();
                return;
            }
            isSettingOpen = true;
            mView.input1.value = Make2D.m_Instance.lineThickness.ToString();
            mView.input2.value = Make2D.m_Instance.wallHeight.ToString();
            mView.SetSettingBtnSelected(true);
            ShowSettingSprites();
        }

        private void OnPressSettingClose(GameObject go, bool press)
        {
            if (!press && isSettingOpen && Make2D.m_Instance != null)
            {
                CloseSetting();
            }
        }

        /// <summary>
        /// Takes the wall thickness and height typed in, keeps the settings and hands touches back to the plan.
        /// </summary>
        private void CloseSetting()
        {
            isSettingOpen = false;
            float value;
            if (float.TryParse(mView.input1.value, out value))
            {
                Make2D.m_Instance.SetWallThickness(value);
            }
            if (float.TryParse(mView.input2.value, out value))
            {
                Make2D.m_Instance.SetWallHeight(value);
            }
            Make2D.m_Instance.SaveSetting();
            mView.SetSettingBtnSelected(false);
            mCoroutineManager.StartCoroutine(OffNGUI(), true);
        }

        // 辅助线：墙的尺寸
        private void OnClickFuZhu(GameObject go)
        {
            Make2D make = Make2D.m_Instance;
            make.showStaff = !make.showStaff;
            foreach (VectorLine line in make.lineDic.Values)
            {
                line.rectTransform.GetComponent<Line>().ShowStaff(make.showStaff);
            }
            ShowSettingSprites();
        }

        // 面积
        private void OnClickDaXiao(GameObject go)
        {
            Make2D make = Make2D.m_Instance;
            make.showArea = !make.showArea;
            make.DrawMesh();
            mView.showLabelArea(make.showArea);
            ShowSettingSprites();
        }

        // 约束方向
        private void OnClickZiYou(GameObject go)
        {
            Make2D.m_Instance.FixedAxis = !Make2D.m_Instance.FixedAxis;
            ShowSettingSprites();
        }

        // 吸附
        private void OnClickXiFu(GameObject go)
        {
            Make2D.m_Instance.canXiFu = !Make2D.m_Instance.canXiFu;
            ShowSettingSprites();
        }

        private void ShowSettingSprites()
        {
            Make2D make = Make2D.m_Instance;
            mView.Sprite_FuZhu.gameObject.SetActive(make.showStaff);
            mView.Sprite_DaXiao.gameObject.SetActive(make.showArea);
            mView.Sprite_ZiYou.gameObject.SetActive(make.FixedAxis);
            mView.Sprite_XiFu.gameObject.SetActive(make.canXiFu);
        }

        #endregion

        /// <summary>
        /// Places the furniture (model names) or devices (device ids) the catalogue sends. A long-pressed one is dragged
        /// under the finger, with the toolbar locked until Make2D ends the drag.
        /// </summary>
        private void GetMsg_UI_Create(MobaMessage msg)
        {
            List<string> names = msg.Param as List<string>;
            if (names == null || Make2D.m_Instance == null)
            {
                return;
            }
            UIMessageType id = (UIMessageType)msg.ID;
            bool isDevice = id == UIMessageType.UI_Create_Device_OnClick || id == UIMessageType.UI_Create_Device_OnPress;
            bool isPress = id == UIMessageType.UI_Create_Furniture_OnPress || id == UIMessageType.UI_Create_Device_OnPress;
            Vector2 pos = Make2D.m_Instance.ScreenToUGUI(new Vector2(Screen.width / 2f, Screen.height / 2f));
            foreach (string name in names)
            {
                GameObject item = isDevice ? Make2D.m_Instance.AddItem_Device(name, pos) : Make2D.m_Instance.AddItem(name, pos);
                if (isPress && item != null)
                {
                    canTouchUI = false;
                    Make2D.m_Instance.SetFurnitureDrag(item);
                }
            }
        }
    }
}
