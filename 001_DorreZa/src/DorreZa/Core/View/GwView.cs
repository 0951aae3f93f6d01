/*
 * Drives the device panel for one gateway. It picks a gateway: the first id on BlackBoard, an
 * entry from the gateway list, or the popup label. It then requests that gateway's child devices
 * through GetDevice, groups and sorts them, and has UIGwView build one UIDeviceButton per child
 * into buttonList. Tabs, search and the Lixian button re-filter that same list without a new
 * request. A held button or the insert button sends chosen device ids through UIMessageManager and
 * opens LineView. Reloads hide the panel first, and the load's callbacks show it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Net;
using DorreZa.Character;
using System;
using DorreZa.Message;

namespace DorreZa.Core.View
{
    /// <summary>
    /// Shared state lives in the fields below. deviceData and buttonList must describe the same
    /// load and are paired by position.
    /// </summary>
    public class GwView : BaseView<GwView>
    {
        /// <summary>
        /// Fetched from this GameObject in Init. Every UI change goes through it, so no handler
        /// works before Init has run.
        /// </summary>
        private UIGwView mView;
        /// <summary>
        /// Runs YieldShow and the long-press poll. The poll's handle is kept in task so
        /// RegisterUpdateHandler can stop it.
        /// </summary>
        private CoroutineManager mCoroutineManager = new CoroutineManager();
        private string accountName;
        /// <summary>
        /// Gateway entries handed to UIGwView's list. It is read here but never assigned in this
        /// class.
        /// </summary>
        public List<GatewayList> GwDataList;
        /// <summary>
        /// Result of the last successful load, or null before one. The tab, search, insert and
        /// incoming-message handlers check or read it.
        /// </summary>
        private DeviceData deviceData;
        /// <summary>
        /// Gateway whose devices are loaded. GetDeviceData, AddDevice and FindDevice all send it.
        /// </summary>
        private string currentGwID;
        /// <summary>
        /// One button per child device, in the same order as deviceData.device_childs after
        /// sorting. It is rebuilt on each load.
        /// </summary>
        private List<UIDeviceButton> buttonList = new List<UIDeviceButton>();
        /// <summary>
        /// Long-press timing: timePressStart is Time.time at press-down and timePressEnd is the
        /// seconds held so far. press stays true until release or until the long press fires.
        /// </summary>
        private float timePressStart;
        private float timePressEnd;
        private bool press;
        private Task task;
        /// <summary>
        /// Ids sent with the create-device messages. The list is replaced, not appended to, on each
        /// long press or insert click.
        /// </summary>
        private List<string> insertList;
        /// <summary>
        /// Lets one long press send at most one message. It is set true when a long press fires and
        /// false once EndTweenAlphaFunction has sent.
        /// </summary>
        private bool first = true;
        /// <summary>
        /// Child id from the last find click. It is kept so findDeviceButton can repeat the same
        /// request.
        /// </summary>
        private string deviceId;
        /// <summary>
        /// Parameter string of the button being held, copied when its poll starts.
        /// </summary>
        private string newName = string.Empty;
        /// <summary>
        /// Fixed view settings read by the base view. None of them depend on state.
        /// </summary>
        public override ViewLayer layerType
        {
            get { return ViewLayer.BaseLayer; }
        }
        public override bool IsStatic
        {
            get { return false; }
        }
        public override bool IsFullUI
        {
            get { return false; }
        }
        public override bool isDestroy
        {
            get { return true; }
        }
        public override string url
        {
            get { return "Prefab/UI/Scene/GwView"; }
        }
        public override string viewName
        {
            get
            {
                return "GwView";
            }
        }
        public override bool isAssetbundle
        {
            get { return false; }
        }
        public override bool isLoadFromConfig
        {
            get { return false; }
        }
        public override ViewType viewType
        {
            get { return ViewType.NormalView; }
        }

        /// <summary>
        /// Needs a UIGwView component on this GameObject. If BlackBoard already holds gateway ids,
        /// it closes the list on the first one and loads at once. Otherwise it shows the gateway
        /// list and waits for a pick.
        /// </summary>
        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UIGwView>();

            if (BlackBoard.device_gwIds!=null&&BlackBoard.device_gwIds.Count>0)
            {
                currentGwID = BlackBoard.device_gwIds[0];
                mView.CloseGwList(GwDataList, currentGwID);
                GetDeviceData();
            }
            else
            {
                mView.UpdateGwList(GwDataList, onClickGwItemButton);
            }
            
            // All seven tabs share one handler that reads the tab index from the button's
            // GameObject name, so the tab objects must be named 0 to 6.
            mView.SetTabButtonOnClick(0, onClickTabButton);
            mView.SetTabButtonOnClick(1, onClickTabButton);
            mView.SetTabButtonOnClick(2, onClickTabButton);
            mView.SetTabButtonOnClick(3, onClickTabButton);
            mView.SetTabButtonOnClick(4, onClickTabButton);
            mView.SetTabButtonOnClick(5, onClickTabButton);
            mView.SetTabButtonOnClick(6, onClickTabButton);
            mView.SetLixianDeviceButtonOnClick(onClickLixianDeviceButton);
            mView.SetUpdateButtonOnClick(onClickUpdateButton);
            mView.SetPopupListButton(onClickPopupListButton);
            mView.SetAddDeviceButtonOnClick(onClickAddDeviceButton);
            mView.SetSerchButtonOnClick(onClickSerchButton);
            mView.SetInsertButtonOnClick(onClickInsertButton);
        }

        protected override void HandleAfterOpenView()
        {
        }

        protected override void HandleBeforeCloseView()
        {
        }

        /// <summary>
        /// Runs on each activation. It clears every toggle, resets the insert state, reapplies
        /// enabled states against Make2D's device id list, and stops any long-press poll left
        /// running so it cannot fire after the view returns.
        /// </summary>
        public override void RegisterUpdateHandler()
        {
            for (int i = 0; i < buttonList.Count; i++)
            {
                buttonList[i].InitToggle();
            }
            mView.InitInsert();
            if (deviceData != null && buttonList.Count > 0)
            {
                mView.UpdateDeviceEnable(deviceData, buttonList, Make2D.m_Instance.GetDeviceIDList());
            }
            if (task != null)
            {
                mCoroutineManager.StopCoroutine(task);
            }
            // Each call adds the listeners again and CancelUpdateHandler removes them. The two
            // must stay paired, or a message would be handled twice.
            UIMessageManager.AddListener(UIMessageType.UI_Finish_Device, GetMsg_UI_Finish_Device);
            UIMessageManager.AddListener(UIMessageType.UI_Mqtt, GetMsg_UI_Mqtt);
        }

        public override void CancelUpdateHandler()
        {
            UIMessageManager.RemoveListener(UIMessageType.UI_Finish_Device, GetMsg_UI_Finish_Device);
            UIMessageManager.RemoveListener(UIMessageType.UI_Mqtt, GetMsg_UI_Mqtt);
        }

        public override void Update()
        {

        }

        /// <summary>
        /// Only the list is cleared here; the button GameObjects are not destroyed by this method.
        /// </summary>
        public override void Destroy()
        {
            buttonList.Clear();
            base.Destroy();
        }

        /// <summary>
        /// Requests devices for currentGwID alone. Success replaces deviceData and rebuilds every
        /// button. Failure keeps the old data and buttons and only shows the panel again, which the
        /// reload paths hid.
        /// </summary>
        private void GetDeviceData()
        {
            List<string> gwIds = new List<string>();
            gwIds.Add(currentGwID);

            new GetDevice(gwIds)
            {
                successCallBack = (DeviceDatas backObj) =>
                {
                    // Only the first gateway in the reply is used. Grouping must come before sort,
                    // because sort orders by type.
                    deviceData = AddAttr(backObj.DeviceInfo[0]);
                    sort(deviceData.device_childs);

                    for (int i = 0; i < deviceData.device_childs.Count; i++)
                    {
                        // Children left unnamed get a name from setTypeName. A code with no case
                        // there gives an empty name.
                        if (string.IsNullOrEmpty(deviceData.device_childs[i].deviceName))
                        {
                            deviceData.device_childs[i].deviceName = setTypeName(deviceData.device_childs[i].deviceType);
                        }
                        // The gateway id, and the child id, are copied down onto each child and
                        // each of its data entries, so later code can use one entry on its own.
                        deviceData.device_childs[i].gwID = deviceData.gwID;
                        for (int j = 0; j < deviceData.device_childs[i].data.Count; j++)
                        {
                            deviceData.device_childs[i].data[j].gwID = deviceData.gwID;
                            deviceData.device_childs[i].data[j].device_childId = deviceData.device_childs[i].device_childId;
                        }
                    }
                    // Old buttons are destroyed before UpdateDevice fills buttonList again. Kept
                    // buttons would linger on screen and shift the index pairing with
                    // device_childs.
                    if (buttonList.Count > 0)
                    {
                        for (int i = 0; i < buttonList.Count; i++)
                        {
                            UnityEngine.Object.Destroy(buttonList[i].gameObject);
                        }
                        buttonList.Clear();
                    }
                    mView.UpdateDevice(deviceData, onPressDeviceButton, buttonList, onClickFindDeviceButton);
                    DeviceAttr deviceAttr = new DeviceAttr(deviceData.device_childs);
                    deviceAttr.UpdateDeviceData();
                    // The tab filter and the panel reveal wait in YieldShow until the end of the
                    // frame. The enable update below runs at once.
                    mCoroutineManager.StartCoroutine(YieldShow(), true);
                    if (deviceData != null && buttonList.Count > 0)
                    {
                        mView.UpdateDeviceEnable(deviceData, buttonList, Make2D.m_Instance.GetDeviceIDList());
                    }
                },
                failedCallBack = (error) =>
                {
                    mView.PanelAlpha(true);
                }
            }.StartServiceDelegte();
        }

        /// <summary>
        /// Waits to the end of the current frame, then applies the tab filter with no explicit
        /// index over the new buttons and shows the panel.
        /// </summary>
        private IEnumerator YieldShow()
        {
            yield return new WaitForEndOfFrame();
            mView.OnClickTabButton(deviceData.device_childs, buttonList);
            mView.PanelAlpha(true);
        }

        /// <summary>
        /// Sets each child's type group from its deviceType code, in place, and returns the same
        /// object. Codes match exactly and case matters: "A0" gives 4 but "a0" gives 2, and "1702"
        /// gives 4. The first list that matches wins, and a code in no list keeps whatever type it
        /// already had.
        /// </summary>
        private DeviceData AddAttr(DeviceData data)
        {
            for (int i = 0; i < data.device_childs.Count; i++)
            {
                string id = data.device_childs[i].deviceType;
                if (id == "12" || 
                   id == "13" || 
                   id == "57" || 
                   id == "58" || 
                   id == "59" || 
                   id == "60" || 
                   id == "61" || 
                   id == "62" || 
                   id == "63" || 
                   id == "64" || 
                   id == "72" || 
                   id == "73" || 
                   id == "74" || 
                   id == "90" || 
                   id == "91" || 
                   id == "92" || 
                   id == "93" || 
                   id =="D7") 
                {
                    data.device_childs[i].type = 1;
                }
                else if (id == "15" || 
                        id == "16" || 
                        id == "21" || 
                        id == "22" || 
                        id == "23" || 
                        id == "24" || 
                        id == "25" || 
                        id == "28" || 
                        id == "29" || 
                        id == "50" || 
                        id == "51" || 
                        id == "53" || 
                        id == "65" || 
                        id == "66" || 
                        id == "77" || 
                        id == "78" || 
                        id == "79" || 
                        id == "80" || 
                        id == "81" || 
                        id == "82" || 
                        id == "83" || 
                        id == "84" || 
                        id == "85" || 
                        id == "86" || 
                        id == "87" || 
                        id == "88" || 
                        id == "89" || 
                        id == "94" || 
                        id == "95" || 
                        id == "96" || 
                        id == "97" || 
                        id == "98" || 
                        id == "99" || 
                        id == "D9" || 
                        id == "DA" || 
                        id == "E2" || 
                        id == "E4" || 
                        id == "a0" || 
                        id == "a1")
                {
                    data.device_childs[i].type = 2;
                }
                else if (id == "01" || 
                        id == "02" || 
                        id == "03" || 
                        id == "04" || 
                        id == "05" || 
                        id == "06" || 
                        id == "07" || 
                        id == "08" || 
                        id == "09" || 
                        id == "10" || 
                        id == "26" || 
                        id == "27" || 
                        id == "40" || 
                        id == "43" || 
                        id == "67" || 
                        id == "68" || 
                        id == "69" || 
                        id == "70" || 
                        id == "75" || 
                        id == "76" || 
                        id == "A4" || 
                        id == "A5" || 
                        id == "A6" || 
                        id == "B0" || 
                        id == "C0")
                {
                    data.device_childs[i].type = 3;
                }
                else if (id == "17" || 
                        id == "1702" || 
                        id == "1703" || 
                        id == "18" || 
                        id == "19" || 
                        id == "20" || 
                        id == "41" || 
                        id == "42" || 
                        id == "44" || 
                        id == "46" || 
                        id == "47" || 
                        id == "A0" )
                {
                    data.device_childs[i].type = 4;
                }
                else if (id == "45" || 
                        id == "48" || 
                        id == "49")
                {
                    data.device_childs[i].type = 5;
                }
                else if (id == "00" || 
                        id == "14" || 
                        id == "30" || 
                        id == "31" || 
                        id == "32" || 
                        id == "33" || 
                        id == "34" || 
                        id == "35" || 
                        id == "36" || 
                        id == "37" || 
                        id == "38" || 
                        id == "39" || 
                        id == "52" || 
                        id == "54" || 
                        id == "55" || 
                        id == "56" || 
                        id == "A1" || 
                        id == "A2" || 
                        id == "B9" || 
                        id == "D8" || 
                        id == "b0" || 
                        id == "f0" || 
                        id == "f1" ||
                        id == "31")
                {
                    data.device_childs[i].type = 6;
                }
            }
            return data;
        }

        /// <summary>
        /// Sorts ascending by type, so types 3, 1, 2 become 1, 2, 3. List.Sort is not stable, so
        /// children of equal type may change order between loads and their buttons with them.
        /// </summary>
        private void sort(List<Device_childs> data)
        {
            data.Sort((Device_childs x, Device_childs y) =>
                {
                    if (x.type == y.type)
                    {
                        return 0;
                    }
                    if (x.type >= y.type)
                    {
                        return 1;
                    }
                    else
                        return -1;
                });
        }

        /// <summary>
        /// Maps a deviceType code to a display name. Several codes map to a single slash. A code
        /// with no case, such as "D3", returns string.Empty.
        /// </summary>
        public string setTypeName(string id)
        {
            string dName = string.Empty;
            switch (id)
            {
                case "01":
                    dName = "声光报警器";
                    break;
                case "02":
                    dName = "红外感应器";
                    break;
                case "03":
                    dName = "门窗磁感应器";
                    break;
                case "04":
                    dName = "紧急按钮";
                    break;
                case "05":
                    dName = "电子栅栏";
                    break;
                case "06":
                    dName = "漏水感应器";
                    break;
                case "07":
                    dName = "烟雾感应器";
                    break;
                case "08":
                    dName = "氨气感应器";
                    break;
                case "09":
                    dName = "可燃气感应器";
                    break;
                case "10":
                    dName = "可燃气阀门";
                    break;
                case "11":
                    dName = "照明开关";
                    break;
                case "12":
                    dName = "调光开关";
                    break;
                case "13":
                    dName = "二路调光开关";
                    break;
                case "14":
                    dName = "/";
                    break;
                case "15":
                    dName = "移动计量插座";
                    break;
                case "16":
                    dName = "移动插座";
                    break;
                case "17":
                    dName = "温湿度检测器";
                    break;
                case "1702":
                    dName = "温度";
                    break;
                case "1703":
                    dName = "湿度";
                    break;
                case "18":
                    dName = "二氧化碳监测器";
                    break;
                case "19":
                    dName = "光照监测器";
                    break;
                case "20":
                    dName = "VOC检测器";
                    break;
                case "21":
                    dName = "/";
                    break;
                case "22":
                    dName = "红外转发器";
                    break;
                case "23":
                    dName = "/";
                    break;
                case "24":
                    dName = "万能红外转发器";
                    break;
                case "25":
                    dName = "机械手";
                    break;
                case "26":
                    dName = "自动门";
                    break;
                case "27":
                    dName = "道闸";
                    break;
                case "28":
                    dName = "水阀";
                    break;
                case "29":
                    dName = "平板音响";
                    break;
                case "30":
                    dName = "/";
                    break;
                case "31":
                    dName = "中继器";
                    break;
                case "32":
                    dName = "二键场景开关";
                    break;
                case "33":
                    dName = "三键场景开关";
                    break;
                case "34":
                    dName = "四键场景开关";
                    break;
                case "35":
                    dName = "密码键盘";
                    break;
                case "36":
                    dName = "六键场景开关";
                    break;
                case "37":
                    dName = "六键场景开关--02型";
                    break;
                case "38":
                    dName = "小型遥控器";
                    break;
                case "39":
                    dName = "/";
                    break;
                case "40":
                    dName = "红外感应器--移动侦测/光强";
                    break;
                case "41":
                    dName = "水流检测器(";
                    break;
                case "42":
                    dName = "空气质量";
                    break;
                case "43":
                    dName = "烟雾感应器";
                    break;
                case "44":
                    dName = "粉尘监测器（PM2.5）";
                    break;
                case "45":
                    dName = "人体健康秤";
                    break;
                case "46":
                    dName = "车位探测器";
                    break;
                case "47":
                    dName = "红外人流量计数器";
                    break;
                case "48":
                    dName = "电子血压计";
                    break;
                case "49":
                    dName = "/";
                    break;
                case "50":
                    dName = "墙面插座";
                    break;
                case "51":
                    dName = "二路墙面插座";
                    break;
                case "52":
                    dName = "一路绑定开关";
                    break;
                case "53":
                    dName = "三路墙面插座";
                    break;
                case "54":
                    dName = "二路绑定开关";
                    break;
                case "55":
                    dName = "三路绑定开关";
                    break;
                case "56":
                    dName = "四路绑定开关";
                    break;
                case "57":
                    dName = "一路控制器";
                    break;
                case "58":
                    dName = "二路控制器";
                    break;
                case "59":
                    dName = "三路控制器";
                    break;
                case "60":
                    dName = "四路控制器";
                    break;
                case "61":
                    dName = "一路照明开关";
                    break;
                case "62":
                    dName = "二路照明开关";
                    break;
                case "63":
                    dName = "三路照明开关";
                    break;
                case "64":
                    dName = "四路照明开关";
                    break;
                case "65":
                    dName = "窗帘控制器";
                    break;
                case "66":
                    dName = "百叶窗";
                    break;
                case "67":
                    dName = "普通门锁";
                    break;
                case "68":
                    dName = "纽扣门锁";
                    break;
                case "69":
                    dName = "指纹门锁";
                    break;
                case "70":
                    dName = "密码门锁";
                    break;
                case "71":
                    dName = "太阳能系统";
                    break;
                case "72":
                    dName = "一路计量开关";
                    break;
                case "73":
                    dName = "二路计量开关";
                    break;
                case "74":
                    dName = "三路计量开关";
                    break;
                case "75":
                    dName = "一代云摄像机";
                    break;
                case "76":
                    dName = "/";
                    break;
                case "77":
                    dName = "移动计量插座";
                    break;
                case "78":
                    dName = "温度控制器";
                    break;
                case "79":
                    dName = "/";
                    break;
                case "80":
                    dName = "一路可调窗帘";
                    break;
                case "81":
                    dName = "二路可调窗帘";
                    break;
                case "82":
                    dName = "/";
                    break;
                case "83":
                    dName = "/";
                    break;
                case "84":
                    dName = "/";
                    break;
                case "85":
                    dName = "/";
                    break;
                case "86":
                    dName = "/";
                    break;
                case "87":
                    dName = "/";
                    break;
                case "88":
                    dName = "/";
                    break;
                case "89":
                    dName = "/";
                    break;
                case "90":
                    dName = "LED炫彩灯";
                    break;
                case "91":
                    dName = "无线智能调色温调光LED灯";
                    break;
                case "92":
                    dName = "调光LED灯";
                    break;
                case "93":
                    dName = "调色调光模组";
                    break;
                case "94":
                    dName = "/";
                    break;
                case "95":
                    dName = "/";
                    break;
                case "96":
                    dName = "/";
                    break;
                case "97":
                    dName = "/";
                    break;
                case "98":
                    dName = "/";
                    break;
                case "99":
                    dName = "/";
                    break;
                case "A0":
                    dName = "空气质量";
                    break;
                case "A1":
                    dName = "四路输入转换器";
                    break;
                case "A2":
                    dName = "二路输出转换器";
                    break;
                case "A3":
                    dName = "/";
                    break;
                case "A4":
                    dName = "玻璃破碎感应器";
                    break;
                case "A5":
                    dName = "门铃按钮";
                    break;
                case "A6":
                    dName = "门铃声光器";
                    break;
                case "B0":
                    dName = "IPAD防盗器";
                    break;
                case "B9":
                    dName = "1路有线无线翻译器";
                    break;
                case "C0":
                    dName = "多功能人体运动感应器";
                    break;
                case "D4":
                    dName = "噪音检测器（梦想之花虚拟设备）";
                    break;
                case "D5":
                    dName = "粉尘检测器（梦想之花虚拟设备）";
                    break;
                case "D6":
                    dName = "VOC检测器（梦想之花虚拟设备）";
                    break;
                case "D7":
                    dName = "炫彩灯（梦想之花虚拟设备）";
                    break;
                case "D8":
                    dName = "Mini网关（Mini网关虚拟设备）";
                    break;
                case "D9":
                    dName = "电台（梦想之花和炫彩灯虚拟设备）";
                    break;
                case "DA":
                    dName = "音乐播放器（吸顶灯虚拟设备）";
                    break;
                case "E2":
                    dName = "电压力煲";
                    break;
                case "E4":
                    dName = "无线音乐盒";
                    break;
                case "a0":
                    dName = "大金中央空调";
                    break;
                case "a1":
                    dName = "幕帘探测器";
                    break;
                case "b0":
                    dName = "车辆检测器";
                    break;
                case "f0":
                    dName = "一键开关";
                    break;
                case "f1":
                    dName = "二键开关";
                    break;
            }
            return dName;
        }

        /// <summary>
        /// Any non-null message is enough: DeviceView's StartTweenAlpha runs with no callback and
        /// ControlView closes.
        /// </summary>
        private void GetMsg_UI_Finish_Device(MobaMessage msg)
        {
            if (msg != null)
            {
                Singleton<DeviceView>.Instance.StartTweenAlpha(null);
                Singleton<ControlView>.Instance.CloseView(true);
            }
        }

        /// <summary>
        /// Param is a string whose first character picks the kind and whose remainder is an id; for
        /// "gGW1" the id is "GW1". With "g", status marks refresh only when the id is the current
        /// gateway. With "d", names refresh only when that child is loaded. Other prefixes are
        /// ignored.
        /// </summary>
        private void GetMsg_UI_Mqtt(MobaMessage msg)
        {
            if (msg != null)
            {
                string p = msg.Param as string;
                string type = p.Substring(0, 1);
                string gID = string.Empty;
                string dID = string.Empty;
                if (type.Equals("g"))
                {
                    gID = p.Substring(1, p.Length - 1);
                    if (currentGwID != null && currentGwID.Equals(gID))
                    {
                        if (deviceData != null && deviceData.device_childs.Count > 0)
                        {
                            if (buttonList.Count > 0)
                            {
                                // The update covers all buttons at once, not just one.
                                mView.UpdateMqttStatus(deviceData, buttonList);
                            }
                        }
                    }
                }
                else if (type.Equals("d"))
                {
                    dID = p.Substring(1, p.Length - 1);
                    if (deviceData != null)
                    {
                        for (int i = 0; i < deviceData.device_childs.Count; i++)
                        {
                            if (dID.Equals(deviceData.device_childs[i].device_childId))
                            {
                                if (deviceData.device_childs.Count > 0)
                                {
                                    if (buttonList.Count > 0)
                                    {
                                        mView.UpdateMqttName(deviceData, buttonList);
                                    }
                                }
                                // Stops at the first matching child, so a duplicated id still
                                // triggers only one refresh.
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only records the pick and closes the list; it does not load devices.
        /// </summary>
        private void onClickGwItemButton(GameObject go)
        {
            currentGwID = UIEventListener.Get(go).parameter as string;
            mView.CloseGwList(GwDataList, currentGwID);
        }
        /// <summary>
        /// Ignored while the view reports a drag. Press-down starts a poll for this button, and
        /// release clears press so that poll exits. A second press-down while a poll runs starts
        /// another poll sharing press, and task keeps only the newest. myDrag is cleared on both
        /// press and release.
        /// </summary>
        private void onPressDeviceButton(GameObject go, bool _onPress)
        {
            if (mView.isOnDrag)
            {
                return;
            }
            string name = UIEventListener.Get(go).parameter as string;
            int index = int.Parse(go.name);
            if (_onPress)
            {
                press = true;
                timePressStart = Time.time;
                timePressEnd = 0;
                task = mCoroutineManager.StartCoroutine(CheckPressTime(name, index), true);
            }
            else
            {
                press = false;
                timePressEnd = 0;
            }
            mView.myDrag = false;
        }
        /// <summary>
        /// Checks every 0.1 s. Once 0.4 s have passed with no drag, it ends the press, sets first,
        /// fades DeviceView with EndTweenAlphaFunction as the callback, and stores this button's
        /// parameter as the only id. For a press at 5.0 s, the checks at 5.0, 5.1, 5.2 and 5.3 fall
        /// short and the one near 5.4 fires, with exact timing set by frame rate. While a drag
        /// lasts it keeps polling until release.
        /// </summary>
        private IEnumerator CheckPressTime(string name, int index)
        {
            newName = name;
            while (press)
            {
                timePressEnd = Time.time - timePressStart;
                if (timePressEnd >= 0.4f && !mView.myDrag && !mView.isOnDrag)
                {
                    first = true;
                    press = false;
                    Singleton<DeviceView>.Instance.EndTweenAlpha(EndTweenAlphaFunction);
                    insertList = new List<string>();
                    insertList.Add(newName);
                    break;
                }
                yield return new WaitForSeconds(0.1f);
            }
        }
        /// <summary>
        /// Runs when DeviceView's fade ends, and the first flag drops any repeat calls. If mView no
        /// longer reports a press, Make2D.leaveEarly is set before the single-id message is sent
        /// and LineView opens.
        /// </summary>
        private void EndTweenAlphaFunction()
        {
            if (first)
            {
                if (!mView.OnPress)
                {
                    Make2D.m_Instance.leaveEarly = true;
                }  
                UIMessageManager.SendMsg(UIMessageType.UI_Create_Device_OnPress, insertList, 0);
                Singleton<LineView>.Instance.OpenView();
                first = false;
            }
        }
        /// <summary>
        /// Collects the child ids of every toggled button, pairing button i with child i by
        /// position. It sends them, an empty list if none are toggled, and opens LineView.
        /// deviceData must be loaded whenever a button is toggled.
        /// </summary>
        private void onClickInsertButton(GameObject go)
        {
            insertList = new List<string>();
            for (int i = 0; i < buttonList.Count; i++)
            {
                if (buttonList[i].GetCount() > 0)
                {
                    insertList.Add(deviceData.device_childs[i].device_childId);
                }
            }
            UIMessageManager.SendMsg(UIMessageType.UI_Create_Device_OnClick, insertList, 0);
            Singleton<LineView>.Instance.OpenView();
        }
        private void onClickTabButton(GameObject go)
        {
            // int.Parse throws if the tab's name is not a number.
            int index = int.Parse(go.name);
            mView.SelectToggleKuang(go);
            // With no devices loaded yet, the load applies the selected tab.
            if (deviceData != null)
            {
                mView.OnClickTabButton(deviceData.device_childs, buttonList, index);
            }
            mView.SerchValueNull();
        }
        /// <summary>
        /// Reapplies the tab filter with no index over the loaded devices; it does nothing before a
        /// load.
        /// </summary>
        private void onClickLixianDeviceButton(GameObject go)
        {
            if (deviceData != null)
            {
                mView.OnClickTabButton(deviceData.device_childs, buttonList);
            }
        }
        /// <summary>
        /// The panel is hidden while the reload runs; YieldShow shows it again when the request
        /// succeeds, and a failed request shows it as it was.
        /// </summary>
        private void onClickUpdateButton(GameObject go)
        {
            mView.PanelAlpha(false);
            GetDeviceData();
        }
        /// <summary>
        /// Takes the gateway id from the popup label rather than the gateway list, then reloads for
        /// that gateway.
        /// </summary>
        private void onClickPopupListButton()
        {
            currentGwID = mView.GetPopupLabel();
            mView.PanelAlpha(false);
            GetDeviceData();
        }
        /// <summary>
        /// Sends AddDevice for the current gateway. On success a one-button popup shows
        /// instructions, and its button reloads the devices. A failed request shows nothing.
        /// </summary>
        private void onClickAddDeviceButton(GameObject go)
        {
            new AddDevice(currentGwID)
            {
                successCallBack = (bool backObj) =>
                {
                    Singleton<PopView>.Instance.ShowOneButton("设备加网：设备Set键快速按四下，如果没有Set键请参照说明书。\n\n加网成功：设备上的指示闪烁灯闪烁三次后常亮。", "确定", AddDeviceButton);
                },
                failedCallBack = (error) =>
                {
                }
            }.StartServiceDelegte();
        }
        /// <summary>
        /// Popup callback: hides the panel, reloads the devices, then closes the popup.
        /// </summary>
        private void AddDeviceButton()
        {
            mView.PanelAlpha(false);
            GetDeviceData();
            Singleton<PopView>.Instance.CloseView(true);
        }
        /// <summary>
        /// Stores the button's parameter in deviceId so the popup can repeat the request. Of the
        /// popup's two callbacks, one sends FindDevice again and reopens it, the other only closes
        /// it.
        /// </summary>
        private void onClickFindDeviceButton(GameObject go)
        {
            deviceId = UIEventListener.Get(go).parameter as string;
            new FindDevice(currentGwID, deviceId)
            {
                successCallBack = (bool backObj) =>
                {
                    Singleton<PopView>.Instance.ShowTwoButton("你的设备会闪三十秒，请查找", "未找到", "已找到", findDeviceButton, closePopView);
                },
                failedCallBack = (error) =>
                {
                }
            }.StartServiceDelegte();
        }
        /// <summary>
        /// Closes the popup, sends the same FindDevice again and reopens the popup on success, so
        /// the cycle can repeat any number of times. A failed request leaves the popup closed.
        /// </summary>
        private void findDeviceButton()
        {
            Singleton<PopView>.Instance.CloseView(true);
            new FindDevice(currentGwID, deviceId)
            {
                successCallBack = (bool backObj) =>
                {
                    Singleton<PopView>.Instance.ShowTwoButton("你的设备会闪三十秒，请查找", "未找到", "已找到", findDeviceButton, closePopView);
                },
                failedCallBack = (error) =>
                {
                }
            }.StartServiceDelegte();
        }
        private void closePopView()
        {
            Singleton<PopView>.Instance.CloseView(true);
        }
        private void onClickSerchButton(GameObject go)
        {
            // Each search starts again from the selected tab, not from the last search.
            if (deviceData != null)
            {
                mView.OnClickTabButton(deviceData.device_childs, buttonList);
                mView.SerchDataList(deviceData.device_childs, buttonList);
            }
        }
    }
}
