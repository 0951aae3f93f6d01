/*
 * Runs the room list screen. Init reads the role id from PlayerPrefs, wires the delete and video
 * buttons and fills the list of the account's saved rooms from a GetRooms request. It also starts
 * requests for gateways, furniture and device data, whose results go to shared singletons and
 * DeviceAttr for the rooms opened later. The room list is fetched once per view lifetime (isFirst)
 * and redrawn from the cached roomList after a deletion. The selection lives in onclickIndex and
 * onclickSceneId, where scene id 0 means the item named "0". Clicking an already selected item
 * either opens SelectRoomView or loads that room's data into BlackBoard and switches to the Home
 * scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Message;
using DorreZa.Net;

namespace DorreZa.Core.View
{
    public class CreateRoomView : BaseView<CreateRoomView>
    {
        /// <summary>
        /// 渲染层级
        /// </summary>
        public override ViewLayer layerType { get { return ViewLayer.BaseLayer; } }

        /// <summary>
        /// 是否为静态widow
        /// </summary>
        public override bool IsStatic { get { return false; } }

        /// <summary>
        /// 是否全屏界面
        /// </summary>
        public override bool IsFullUI { get { return true; } }

        /// <summary>
        /// 加载模式
        /// </summary>
        public override bool isDestroy { get { return true; } }

        /// <summary>
        /// 当前View的预制地址
        /// </summary>
        public override string url { get { return "Prefab/UI/Room/CreateRoomView"; } }

        /// <summary>
        /// 当前View的名称
        /// </summary>
        public override string viewName { get { return "CreateRoomView"; } }

        /// <summary>
        /// 是否AB资源包
        /// </summary>
        public override bool isAssetbundle{ get { return false; } }

        /// <summary>
        /// 是否读取配置路径
        /// </summary>
        public override bool isLoadFromConfig { get { return false; } }


        public override ViewType viewType { get { return ViewType.NormalView; } }

        private CoroutineManager mCoroutineManager = new CoroutineManager();

        private UICreateRoomView mView;

        /// <summary>
        /// Cached room list from the server; item i of the list is shown by the item named i + 1.
        /// </summary>
        private List<DorreZa.Net.RoomList> roomList;
        private List<GameObject> roomObjs = new List<GameObject>();
        /// <summary>
        /// Stays true until the first GetRooms success, so only that first call asks the server;
        /// Destroy sets it back so a reopened view fetches again.
        /// </summary>
        private bool isFirst = true;
        /// <summary>
        /// The item last returned by mView.GetCeneterObj; PlayAni(false) is called on it when
        /// another item gets selected.
        /// </summary>
        private GameObject lastCeneterObj;
        private int roleId;
        private int onclickSceneId;
        /// <summary>
        /// 0-based index into roomList of the selected room; onclickSceneId is 0 while the item
        /// named "0" is selected or the list is empty.
        /// </summary>
        private int onclickIndex;
        /// <summary>
        /// Keyed 1..Count like the item names, holding the last confirmed name of each room; used
        /// to restore the input when an edit is rejected or its request fails.
        /// </summary>
        private Dictionary<int, string> sceneNameDic;

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UICreateRoomView>();
            // Every request in this view sends this role id.
            roleId = PlayerPrefs.GetInt(TempData.roleId);
            mView.SetDelectButtonOnClick(onClickDeleteButton);
            mView.SetVideoButtonOnClick(onClickVideoButton);
            // GetGwData and GetFurnitureData start without waiting for GetRooms, so the three
            // responses can arrive in any order.
            UpdateRoom();
            GetGwData();
            GetFurnitureData();
        }

        protected override void HandleAfterOpenView() { }

        protected override void HandleBeforeCloseView() { }

        public override void RegisterUpdateHandler()
        {
            UIMessageManager.SendMsg(UIMessageType.UI_TopView_UpdateTitle,string.Empty, 0);
        }

        public override void CancelUpdateHandler()
        {
        }

        public override void Update() { }

        public override void Destroy()
        {
            // Resetting isFirst makes the next Init ask the server again instead of redrawing the
            // cached list.
            isFirst = true;
            roomObjs.Clear();
            sceneNameDic.Clear();
            base.Destroy();
        }

        private void UpdateRoom()
        {
            // Rebuilt on every call, so after a deletion no key is left for a room that no longer
            // exists.
            sceneNameDic = new Dictionary<int, string>();
            if (isFirst)
            {
                new GetRooms(roleId)
                {
                    successCallBack = (RoomData backObj) =>
                    {
                        roomList = backObj.ROOM_LOGIN;
                        mView.UpdateItems(roomList, onClickRoomButton, roomObjs, onClickModifySceneNameButton);
                        for(int i=0;i<roomList.Count;i++)
                        {
                            // Keys follow the item names: a list of 3 rooms gives keys 1, 2 and 3.
                            SetAttr(sceneNameDic,i + 1,roomList[i].ScenesName);
                        }
                        mView.PlayFirstObjAni();
                        lastCeneterObj = mView.GetCeneterObj();
                        // The first room becomes selected by default; with no rooms,
                        // OnClickCeneter is invoked on the center item and the scene id is 0.
                        if (roomList.Count != 0)
                        {
                            onclickIndex = 0;
                            onclickSceneId = roomList[onclickIndex].sceneId;
                        }
                        else
                        {
                            onclickSceneId = 0;
                            lastCeneterObj.GetComponent<UICenterOnClick>().OnClickCeneter();
                        }
                        // Set only on success, so after a failed request the next UpdateRoom call
                        // sends GetRooms again.
                        isFirst = false;
                    },
                    failedCallBack = (errorCode) =>
                    {
                    }
                }.StartServiceDelegte();
            }
            else
            {
                // Reached after a deletion: the removed entry is already gone from roomList, so
                // the list is redrawn without a request.
                mView.UpdateItems(roomList, onClickRoomButton, roomObjs, onClickModifySceneNameButton);
                for(int i=0;i<roomList.Count;i++)
                {
                    SetAttr(sceneNameDic,i + 1,roomList[i].ScenesName);
                }

                mView.PlayFirstObjAni();
                lastCeneterObj = mView.GetCeneterObj();
                if (roomList.Count != 0)
                {
                    onclickIndex = 0;
                    onclickSceneId = roomList[onclickIndex].sceneId;
                }
                else
                {
                    onclickSceneId = 0;
                    lastCeneterObj.GetComponent<UICenterOnClick>().OnClickCeneter();
                }
            }
        }

        /// <summary>
        /// Inserts or overwrites the entry for the key; a null dictionary is ignored.
        /// </summary>
        private void SetAttr(Dictionary<int, string> dict, int type, string value)
        {
            if (dict == null)
                return;
            if (dict.ContainsKey(type))
                dict[type] = value;
            else
                dict.Add(type, value);
        }

        private void onClickRoomButton(GameObject go)
        {
            UIMessageManager.SendMsg(UIMessageType.UI_TopView_CloseSettingButton,null,0);
            int state = go.GetComponent<UIRoomItem>().state;
            // Item names are "0" for the create item and "1".."n" for rooms: name "2" gives
            // onclickIndex 1 and the scene id of roomList[1]. int.Parse throws on a name that is
            // not a number.
            if (go.name != "0")
            {
                onclickIndex = int.Parse(go.name) - 1;
                onclickSceneId = roomList[onclickIndex].sceneId;
            }
            else
            {
                onclickSceneId = 0;
            }

            // Clicking an item that is not selected only moves the animation; only a click on the
            // selected item acts.
            if (go.GetComponent<UIRoomItem>().isSelect)
            {
                // State 0 leaves for SelectRoomView; this view is closed before the other opens.
                if (state == 0)
                {
                    CloseView(true);
                    Singleton<SelectRoomView>.Instance.OpenView();
                }
                else
                {
                    // The callback reads onclickSceneId when the response arrives. BlackBoard is
                    // filled before ShowLoading and ChangeScene so the Home scene finds the room's
                    // layer, data and gateway ids.
                    new GetRoomData(roleId, onclickSceneId)
                    {
                        successCallBack = (SceneData backObj) =>
                        {
                            BlackBoard.ROOM_STATE = backObj.Layer;
                            BlackBoard.m_everyData=backObj.EveryData;
                            BlackBoard.isLoadData = true;
                            BlackBoard.SceneId = onclickSceneId;
                            BlackBoard.device_gwIds = backObj.gwId;
                            Singleton<LoadView>.Instance.ShowLoading(BlackBoard.ROOM_STATE);
                            SceneManager.Instance.ChangeScene(DorreZa.SceneIndex.Home, false);
                        },
                        failedCallBack = (errorCode) =>
                        {
                        }
                    }.StartServiceDelegte();
                }
            }
            else
            {
                // The new item animates in and the previous one out, then lastCeneterObj is
                // refreshed from the view.
                go.GetComponent<UIRoomItem>().PlayAni(true);
                if(lastCeneterObj!=null)
                    lastCeneterObj.GetComponent<UIRoomItem>().PlayAni(false);
                lastCeneterObj = mView.GetCeneterObj();
            }
        }

        private void onClickModifySceneNameButton()
        {
            // The input's game object is named with the same 1-based index as the items: "3"
            // refers to roomList[2] and sceneNameDic[3].
            int index = int.Parse(UIInput.current.gameObject.name);
            int sceneId = roomList[index - 1].sceneId;
            string sceneName = sceneNameDic[index];
            string mSceneName = UIInput.current.value;
            // A name of only whitespace is rejected and the old name is put back in the input.
            if(mSceneName.Trim().Equals(string.Empty))
            {
                Singleton<TipView>.Instance.Show("不能输入空的场景名！",2);
                UIInput.current.value = sceneName;
                return;
            }
            // Both sides are trimmed, so a name that differs only by leading or trailing spaces
            // counts as unchanged; when accepted, the untrimmed text is sent.
            if(sceneName.Trim().Equals(mSceneName.Trim()))
            {
                Singleton<TipView>.Instance.Show("修改的场景名和原场景名一致！",2);
                UIInput.current.value = sceneName;
                return;
            }
            new ModifySceneName(roleId, sceneId, mSceneName)
            {
                successCallBack = (bool backObj) =>
                {
                    // On success the label, sceneNameDic and roomList are all updated, so a later
                    // redraw from roomList shows the new name. roomObjs is indexed with index
                    // itself, not index - 1.
                    roomObjs[index].GetComponent<UIRoomItem>().SetSceneName(mSceneName);
                    sceneNameDic[index] = mSceneName;
                    roomList[index - 1].ScenesName = mSceneName;
                },
                failedCallBack = (errorCode) =>
                {
                    // On failure only the label is reset to the old name; the cached names stay
                    // unchanged.
                    roomObjs[index].GetComponent<UIRoomItem>().SetSceneName(sceneName);
                }
            }.StartServiceDelegte();
        }

        private void onClickDeleteButton(GameObject go)
        {
            UIMessageManager.SendMsg(UIMessageType.UI_TopView_CloseSettingButton,null,0);
            // Scene id 0 means the create item or an empty list, so there is no room to delete.
            if(onclickSceneId==0)
            {
                Debug.LogWarning("this is the createroom...");
                return;
            }
            new DeleteRoom(roleId, onclickSceneId)
            {
                successCallBack = (RoomData backObj) =>
                {
                    // The entry is removed locally rather than fetched again. Because isFirst is
                    // already false, UpdateRoom redraws from roomList after the old items are
                    // destroyed, and the selection moves back to the first room.
                    roomList.RemoveAt(onclickIndex);
                    mView.Destroy(roomObjs);
                    UpdateRoom();
                },
                failedCallBack = (errorCode) =>
                {
                }
            }.StartServiceDelegte();
        }

        private void onClickVideoButton(GameObject go)
        {
            // Handheld.PlayFullScreenMovie plays the movie full screen with a black background and
            // full controls.
            Handheld.PlayFullScreenMovie("test.mp4", Color.black, FullScreenMovieControlMode.Full);
        }

        public List<DorreZa.Net.GatewayList> GwDataList;

        private void GetGwData()
        {
            new GetGateway(roleId)
            {
                successCallBack = (GatewayData backObj) =>
                {
                    // Replaced only on success; a failed request keeps the previous list. The device
                    // tab of the room that is opened reads GwView's.
                    Singleton<GwView>.Instance.GwDataList = GwDataList = backObj.Device;
                    // The device request needs the gateway ids, so it starts only after this
                    // response.
                    GetDeviceData(backObj.Device);
                },
                failedCallBack = (errorCode) =>
                {
                }
            }.StartServiceDelegte();
        }

        /// <summary>
        /// The furniture catalogue for the rooms opened from here: its categories and items for the catalogue view, the
        /// items by model name (DeviceAttr.FurnitureData) for the plans.
        /// </summary>
        private void GetFurnitureData()
        {
            // The two catalogue requests are independent; a failure of one leaves the other's
            // result in place.
            new GetFurnitureType()
            {
                successCallBack = (FurnitureTypeData backObj) =>
                {
                    Singleton<FurnitureView>.Instance.toggleList = backObj.HRM_FA;
                },
                failedCallBack = (errorCode) =>
                {
                }
            }.StartServiceDelegte();
            new GetFurniture()
            {
                successCallBack = (FurnitureData backObj) =>
                {
                    Singleton<FurnitureView>.Instance.DataList = backObj.RM;
                    new DorreZa.Character.DeviceAttr(backObj.RM).UpdateFurnitureData();
                },
                failedCallBack = (errorCode) =>
                {
                }
            }.StartServiceDelegte();
        }

        /// <summary>
        /// The device models by type (DeviceAttr.DeviceAttrs) and the devices of the account's gateways (DeviceAttr.DeviceData,
        /// stamped with their gateway as the device tab does) for the rooms opened from here: a saved room places its devices
        /// as it loads.
        /// </summary>
        private void GetDeviceData(List<GatewayList> gateways)
        {
            new GetDeviceAttrs()
            {
                successCallBack = (DeviceAttrs backObj) =>
                {
                    new DorreZa.Character.DeviceAttr(backObj.Goods_Device).UpdateDeviceAttrs();
                },
                failedCallBack = (errorCode) =>
                {
                }
            }.StartServiceDelegte();
            // Without gateways the device request is skipped, but the device attribute request
            // above has already been sent.
            if (gateways == null || gateways.Count == 0)
            {
                return;
            }
            // A single request carries the deviceId of every gateway.
            new GetDevice(gateways.ConvertAll(g => g.deviceId))
            {
                successCallBack = (DeviceDatas backObj) =>
                {
                    foreach (DeviceData gw in backObj.DeviceInfo)
                    {
                        foreach (Device_childs device in gw.device_childs)
                        {
                            // Each child device and each of its data entries is stamped with its
                            // gateway's id, and each entry also with its device's id, before
                            // DeviceAttr receives them.
                            device.gwID = gw.gwID;
                            device.data.ForEach(ep => { ep.gwID = gw.gwID; ep.device_childId = device.device_childId; });
                        }
                        // UpdateDeviceData is called once per gateway, with that gateway's
                        // children.
                        new DorreZa.Character.DeviceAttr(gw.device_childs).UpdateDeviceData();
                    }
                },
                failedCallBack = (errorCode) =>
                {
                }
            }.StartServiceDelegte();
        }
    }
}
