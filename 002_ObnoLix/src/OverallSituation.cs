/*
 * Runs each cloud call on a new background thread so the Unity main thread never blocks, and
 * passes the results back through static fields. Start copies the inspector-assigned GameObjects
 * into static fields and creates the member client. Most WL_ methods first reset their result
 * field to a placeholder (null, "-1", a fresh object or status 1). They then pack their arguments
 * into one object and start a thread. The worker unpacks the arguments, calls the service and
 * overwrites the field. Callers poll that field until it leaves its placeholder. The device
 * control methods and the map upload store no result.
 */
using UnityEngine;
using ObnoLix;//引入物联类库
using Newtonsoft.Json.Linq;//Json类库
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using System.Threading;

public class OverallSituation : MonoBehaviour {

	/// <summary>
	/// Each static/instance pair lets static code reach an object wired up in the inspector; the
	/// static stays null until Start has run.
	/// </summary>
	public static GameObject LOAD_;
	public GameObject load_;

	public static GameObject LOGIN_;
	public GameObject login_;

	public static GameObject SCENES_;
	public GameObject scenes_;

	public static GameObject BINDING_;
	public GameObject binding_;

	public static GameObject MANAGEMENT_;
	public GameObject management_;


	public static ValnerexMember WM;//可调用会员类
	public static ValnerexConnector WC;//可调用设备连接类
	public static ValnerexScenes WS;//可调用数据类型类
	public static ValnerexDevice WD;//可以用设备类
	public static WL_Control WCC;//可调用控制类
	public static string IDNAME;//连接云端ID
	public static string PASSWORD;//连接云端密码
	public static ROOM_LOGIN_OBJECT ROOM_LO;//用户登陆查询结果
	public static ROOM_REGISTERED ROOM_R;//用户注册的结果
	public static string ROOM_BD;//绑定设备的结果
	public static string ROOM_UNBINDBD;//解绑设备回调
	public static VALNEREX_devices VALNEREX_D;//设备绑定ID查询设备缓存返回对象
    public static ROOM_DEVICE ROOM_D;//IdName查询云端缓存的设备类
	public static GOODS_DEVICEMODEL GOODS_DATA;//设备类型主键查询设备信息
	public static GW_DEVICE GW_DEVICES;
	/// <summary>
	/// null while a save is in flight, then replaced by the string from SetScenesData.
	/// </summary>
	public static string SAVE_DATA;
	public static object DOWNLOAD_DATA;//下载场景信息
	/// <summary>
	/// Shared between WL_DOWNLOADDATA and its worker thread, because the target type is not packed
	/// into the thread argument.
	/// </summary>
	static Type TYPE;
	public static string DELETE_DATA;
    public static ROOM_PTRT ROOM_PR;//获取全部产品的类型
	public static TOP_HRM_FA ROOM_THF;//获取全部产品安装位置
	public static ROOM_TYPEDW ROOM_RM;//按类别获取产品
	public static ROOM_DEVICE  GW_DC;//刷新设备返回json结果
	public static HISTORY_DATA HD;//历史数据


	// Use this for initialization
	void Start () {

		//给静态物体赋值
		LOAD_=load_;
		LOGIN_=login_;
		SCENES_=scenes_;
		BINDING_=binding_;
		MANAGEMENT_=management_;
		WM = new ValnerexMember();//实例会员类
	
	}

	//用户注册
	public static void WL_REGISTERED(string IDName, string IDpassword,string Email, string Del)
	{
		// Reset before the thread starts so that a poller cannot mistake the previous registration
		// result for this one.
		OverallSituation.ROOM_R = new ROOM_REGISTERED();
		
		JObject json=new JObject();
		json.Add ("IDName",IDName);
		json.Add ("IDpassword", IDpassword);
		json.Add ("Email", Email);
		json.Add("Del", Del);
		
		//开启线程
		System.Threading.Thread th = new System.Threading.Thread(Thread_WL_Registered);
		// Thread.Start(object) hands the JObject to the worker as its single parameter; the worker
		// casts it back.
		th.Start(json);
	}
	
	private static void Thread_WL_Registered(object ob)
	{
		JObject json = (JObject)ob;
		// The keys read here must match those added in WL_REGISTERED; a missing key yields null,
		// and ToString then throws on the worker thread.
		string IDName = json["IDName"].ToString();
		string IDpassword = json["IDpassword"].ToString();
		string Email = json["Email"].ToString();
		string Del = json["Del"].ToString();
		
		OverallSituation.ROOM_R = ValnerexMember.ROOM_MemberRegistered(IDName, IDpassword, Email,  Del);//物联注册人的方法
	}
	
	

	//用户登陆
	public static void WL_LOGIN(string IDName, string IDpassword)
	{
		OverallSituation.ROOM_LO = new ROOM_LOGIN_OBJECT();
		
		JObject json=new JObject();
		json.Add ("IDName",IDName);
		json.Add ("IDpassword", IDpassword);
		
		//开启线程
		System.Threading.Thread th = new System.Threading.Thread(Thread_WL_login);
		th.Start(json);
	}
	
	private static void Thread_WL_login(object ob)
	{
		JObject json = (JObject)ob;
		string IDName = json["IDName"].ToString();
		string IDpassword = json["IDpassword"].ToString();
		
		OverallSituation.ROOM_LO = ValnerexMember.ROOM_MemberLogin(IDName, IDpassword);
		// ROOM_LOGIN stays null after a refused login.
		Debug.Log("Thread_WL_login:"+OverallSituation.ROOM_LO.Debug + "    :" + OverallSituation.ROOM_LO.ROOM_LOGIN?.Count);

	}



	//房间绑定设备
	public static void WL_BINDING(string IDName, string gwID, string Passwd, string RoomName, string HouseName){
		
		// "-1" is the pending placeholder; the worker replaces it with the string returned by
		// ROOM_BINDING_.
		OverallSituation.ROOM_BD = "-1";
		
		JObject json=new JObject();
		json.Add ("IDName",IDName);
		json.Add ("gwID", gwID);
		json.Add ("Passwd",Passwd );
		json.Add ("RoomName", RoomName);
		json.Add ("HouseName", HouseName);
		
		//开启线程
		System.Threading.Thread th = new System.Threading.Thread(Thread_WL_binding);
		th.Start(json);

	}

	private static void Thread_WL_binding(object ob)
	{
		JObject json = (JObject)ob;
		string IDName = json["IDName"].ToString();//绑定所属人
		string gwID = json["gwID"].ToString();//房间【网关】ID
		string Passwd = json["Passwd"].ToString();//房间【网关】密码
		string RoomName = json["RoomName"].ToString();
		string HouseName = json["HouseName"].ToString();
		
		OverallSituation.ROOM_BD = ValnerexMember.ROOM_BINDING_(IDName, gwID, Passwd, RoomName, HouseName);//房间绑定的方法
		
	}

	//解绑设备
	public static void WL_UNBIND_BINDING(string IDName, string gwID)
	{
		// null marks an unbind still in progress.
		OverallSituation.ROOM_UNBINDBD = null;
		JObject json = new JObject();
		json.Add ("IDName",IDName);
		json.Add ("gwID", gwID);
		
		Thread th = new Thread(Thread_WL_unbind_binding);
		th.Start(json);
	}

	private static void Thread_WL_unbind_binding(object ob)
	{
		JObject json = (JObject)ob;
		string IDName = json["IDName"].ToString();//绑定所属人
		string gwID = json["gwID"].ToString();//房间【网关】ID
		
		OverallSituation.ROOM_UNBINDBD = ValnerexMember.ROOM_UNBIND_BINDING_(IDName, gwID);
		
	}


	//获取设备
	public static void WL_GWDEVICES(string IDName)
	{
		// The empty object stands until GetGwidDevices returns and the worker overwrites it.
		OverallSituation.GW_DEVICES = new GW_DEVICE();
		JObject json = new JObject();
		json.Add ("IDName",IDName);
		
		Thread th = new Thread(Thread_GetGwidDevices);
		th.Start(json);

	}

	private static void Thread_GetGwidDevices(object ob)
	{
		JObject json = (JObject)ob;
		string IDName = json["IDName"].ToString();//绑定所属人
		
		OverallSituation.GW_DEVICES = ValnerexDevice.GetGwidDevices(IDName);
		Debug.Log("Thread_GetGwidDevices::"+OverallSituation.GW_DEVICES.IdName);
	}
	



	//保存场景数据的方法
	public static void WL_SAVESCENESDATA(object ob)
	{
		OverallSituation.SAVE_DATA = null;
		//开启线程
		System.Threading.Thread th = new System.Threading.Thread(Thread_SavesScenesData);
		th.Start(ob);
	}
	
	private static void Thread_SavesScenesData(object ob)
	{
		// The caller's object is passed through unchanged; the generic argument is object,
		// whatever its actual type.
		OverallSituation.SAVE_DATA = ValnerexScenes.SetScenesData<object> (ob);
		
	}


	//下载场景数据
	public static void WL_DOWNLOADDATA(string IdName, string ScenesName,  Type type)
	{
		// Set before Start because the worker reads TYPE itself when it calls GetScenesData; the
		// type is not part of the packed arguments. null marks a download still pending.
		OverallSituation.TYPE = type;
		OverallSituation.DOWNLOAD_DATA = null;
		JObject json = new JObject();
		json.Add ("IdName",IdName);
		json.Add ("ScenesName", ScenesName);
		
		Thread th = new Thread(Thread_DownloadData);
		th.Start(json);
	}
	
	private static void Thread_DownloadData(object ob)
	{
		JObject json = (JObject)ob;
		string IdName = json["IdName"].ToString();//用户名
		string ScenesName = json["ScenesName"].ToString();//场景名

		// TYPE is read when this runs, not when the thread was started, so it holds the value set
		// by the latest WL_DOWNLOADDATA call.
		OverallSituation.DOWNLOAD_DATA = ValnerexScenes.GetScenesData(IdName, ScenesName, TYPE);
		
	}
	

	//删除场景
	public static void WL_DELETESCENESDATA(string IdName, string ScenesName)
	{
		// null marks a delete still in progress; the worker stores DeleteScenesData's string.
		OverallSituation.DELETE_DATA = null;

		JObject json = new JObject();
		json.Add ("IdName",IdName);
		json.Add ("ScenesName", ScenesName);
		
		Thread th = new Thread(Thread_DeleteScenesData);
		th.Start(json);		
	}
	
	private static void Thread_DeleteScenesData(object ob)
	{
		JObject json = (JObject)ob;
		string IdName = json["IdName"].ToString();//用户名
		string ScenesName = json["ScenesName"].ToString();//场景名
		
		OverallSituation.DELETE_DATA = ValnerexScenes.DeleteScenesData(IdName, ScenesName);
		
	}


	#region 上传地图底图 多线程
	
	/// <summary>
	/// Bundles the five upload arguments into one object, because a thread start passes only a
	/// single parameter.
	/// </summary>
	private class MAP
	{
		public byte[] Texturebytes;
		public string fileName;
		public string IdName;
		public string ScenseName;
		public MapType mt;
	}
	
	public static void WL_MAPUPLOAD(byte[] Texturebytes, string fileName, string IdName, string ScenseName, MapType mt)
	{
		MAP map = new MAP();
		map.Texturebytes = Texturebytes;
		map.fileName = fileName;
		map.IdName = IdName;
		map.ScenseName = ScenseName;
		map.mt = mt;
		
		//开启线程
		System.Threading.Thread th = new System.Threading.Thread(Thread_ROOM_MAPUPLOAD);
		th.Start(map);
	}
	
	
	private static void Thread_ROOM_MAPUPLOAD(object ob)
	{
		MAP map = (MAP)ob;
		Debug.Log(map.Texturebytes.Length);
		Debug.Log(map.IdName);
		Debug.Log(map.mt);
		Debug.Log(map.ScenseName);
		// The return value is discarded, so no static field signals when the upload has finished.
		ValnerexMember.ROOM_MAPUPLOAD (map.Texturebytes, map.fileName, map.IdName, map.ScenseName, map.mt);
	}

	#endregion


	public static void WL_GETROOMPTRT()
	{
		// Placeholder until GetRoomPTRT returns; this thread takes no argument, so plain Start()
		// is used.
		OverallSituation.ROOM_PR = new ROOM_PTRT();
		Thread th = new Thread(Thread_GetRoomPTRT);
		th.Start();
	}

	static void Thread_GetRoomPTRT()
	{
		OverallSituation.ROOM_PR = WL_RoomType.GetRoomPTRT();
	}

	public static void WL_FURNITURTOP()
	{
		OverallSituation.ROOM_THF = new TOP_HRM_FA();
		// Pre-creating the list lets code read ROOM_THF.HRM_FA before the worker finishes and see
		// an empty list instead of null.
		OverallSituation.ROOM_THF.HRM_FA = new List<HRM_FA>();
		Thread th = new Thread(Thread_FurniturTop);
		th.Start();
	}

	static void Thread_FurniturTop()
	{
		OverallSituation.ROOM_THF = WL_RoomType.GetFurniturTop();
	}

	public static void WL_ROOMTYPERM(string TopType)
	{
		OverallSituation.ROOM_RM = new ROOM_TYPEDW();
		
		//开启线程
		System.Threading.Thread th = new System.Threading.Thread(Thread_RoomTypeRM);
		// The string is passed directly as the thread argument and cast back in Thread_RoomTypeRM.
		th.Start(TopType);
	}

	private static void Thread_RoomTypeRM(object ob)
	{
		string TopType = (string)ob;
		OverallSituation.ROOM_RM = WL_RoomType.GetRoomType_DW(TopType);

	}



	//设备打开
	public static void WL_UNIVERSALCONTROL_OPEN(string gwID, string devID, string type, string ep)
	{
		
		// The open, close and control calls set no result field, so completion is not observable
		// from here.
		JObject json=new JObject();
		json.Add ("gwID",gwID);
		json.Add ("devID", devID);
		json.Add ("type", type);
		json.Add ("ep", ep);
		
		//开启线程
		System.Threading.Thread th = new System.Threading.Thread(Thread_UniversalControlOpen);
		th.Start(json);
	}
	
	private static void Thread_UniversalControlOpen(object ob)
	{
		JObject json = (JObject)ob;
		string gwID = json["gwID"].ToString();
		string devID = json["devID"].ToString();
		string type = json["type"].ToString();
		string ep = json["ep"].ToString();
		
		WL_Control.Button_on_onclick(gwID, devID, type, ep);
		
	}
	
	
	//设备关闭
	public static void WL_UNIVERSALCONTROL_CLOSE(string gwID, string devID, string type, string ep)
	{
		JObject json=new JObject();
		json.Add ("gwID",gwID);
		json.Add ("devID", devID);
		json.Add ("type", type);
		json.Add ("ep", ep);
		
		//开启线程
		System.Threading.Thread th = new System.Threading.Thread(Thread_UniversalControlClose);
		th.Start(json);
	}
	
	private static void Thread_UniversalControlClose(object ob)
	{
		JObject json = (JObject)ob;
		string gwID = json["gwID"].ToString();
		string devID = json["devID"].ToString();
		string type = json["type"].ToString();
		string ep = json["ep"].ToString();
		
		WL_Control.Button_off_onclick(gwID, devID, type, ep);
	}


	//设备控制
	public static void WL_DEVICECONNECTOR(string gwID, string devID, string type, string ep, string epData)
	{
		JObject json=new JObject();
		json.Add ("gwID",gwID);
		json.Add ("devID", devID);
		json.Add ("type", type);
		json.Add ("ep", ep);
		json.Add ("epData", epData);
		
		//开启线程
		System.Threading.Thread th = new System.Threading.Thread(Thread_DeviceConnector);
		th.Start(json);
	}
	
	private static void Thread_DeviceConnector(object ob)
	{
		JObject json = (JObject)ob;
		string gwID = json["gwID"].ToString();
		string devID = json["devID"].ToString();
		string type = json["type"].ToString();
		string ep = json["ep"].ToString();
		string epData = json["epData"].ToString();
		
		WL_Control.DeviceConnector(gwID, devID, type, ep, epData);
		
	}
	
	
	//刷新设备
	public static void WL_GWREFRESHDEVICE(string GwID)
	{
		// A null debug marks a refresh in progress; the worker then replaces GW_DC as a whole with
		// ROOM_GWDEVICE's result.
		OverallSituation.GW_DC.debug = null;
		
		//开启线程
		System.Threading.Thread th = new System.Threading.Thread(Thread_GwRefreshDevice);
		th.Start(GwID);
	}
	
	private static void Thread_GwRefreshDevice(object ob)
	{
		string GwID = (string)ob;
		OverallSituation.GW_DC = ValnerexDevice.ROOM_GWDEVICE(GwID);
		
	}
	



	//设备类型查询
	public static void WL_DEVICEMODEL(string type)
	{
		
		// Status 1 marks a model query still in flight until the worker overwrites GOODS_DATA.
		OverallSituation.GOODS_DATA.status = 1;
		
		JObject json = new JObject();
		json.Add ("type",type);
		
		Thread th = new Thread(Thread_devicemodel);
		th.Start(json);
	}
	
	private static void Thread_devicemodel(object ob)
	{
		JObject json = (JObject)ob;
		string type = json["type"].ToString();//设备类型
		
		OverallSituation.GOODS_DATA = ValnerexDevice.GetDeviceModel(type);
	}


	//查询历史数据
	public static void WL_HISTORYDATA(string deviceId, string type)
	{
		// HD is a struct held in a static field, so this sets the stored value in place: 1 marks
		// a query still pending. GetHistoryData later returns status 0 on success and -1 on failure.
		OverallSituation.HD.status = 1;
		JObject json = new JObject();
		json.Add ("deviceId",deviceId);
		json.Add ("type",type);
		
		Thread th = new Thread(Thread_GetHistoryData);
		th.Start(json);
	}
	
	private static void Thread_GetHistoryData(object ob)
	{
		JObject json = (JObject)ob;
		string deviceId = json["deviceId"].ToString();//设备ID
		string type = json["type"].ToString();//设备类型

		// The whole struct is replaced, so status moves from the pending 1 to 0 or -1 in one
		// assignment.
		OverallSituation.HD=HistoricalData.GetHistoryData(deviceId, type);
	}


}
