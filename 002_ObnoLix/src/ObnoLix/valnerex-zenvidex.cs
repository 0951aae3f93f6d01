/*
 * Wraps a cloud HTTP interface for binding, renaming, listing and commanding devices, plus helpers
 * that fetch product models and sort a gateway's child devices into display categories.
 * ValnerexConnector first posts the partner credentials with the cloudinit command to get a token.
 * Each later call builds a JObject body, adds the token and a cmd header, and posts through the
 * inherited JsonPost_cloudinit to either the AMS or the OMS path under BASE_URL. Replies are cut
 * down to their status field or deserialized into the structs declared below. ValnerexDevice's
 * static methods post to ASD_URL, or read gateway children through WL_Control and group them into
 * six labelled DEVICE_TOP lists by deviceType code.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace ObnoLix
{
    #region "云端数据业务逻辑"
    /// <summary>
    /// Holds the token, partner credentials and user id that its requests reuse. Methods that take
    /// a userId or userid parameter send that value, while the overloads without one send USERID.
    /// Every call after construction reads TOKEN, which the constructor fills by calling Cloudinit
    /// before any device call can run.
    /// </summary>
    [Serializable]
    public class ValnerexConnector : Valnerex_DATA
    {
        /// <summary>
        /// 云端接口服务器地址
        /// </summary>
        string BASE_URL = Environment.GetEnvironmentVariable("VALNEREX_CLOUD") ?? "http://v2.cloud-service.example:52181";

        /// <summary>
        /// Path for the account-side commands: Cloudinit, BindDevice, UnbindDevice, DeviceUpdate
        /// and GetDeviceByUser all post to BASE_URL plus this suffix, and the cmd header tells them
        /// apart.
        /// </summary>
        string AMScloud = "/AMS/cloud";
        /// <summary>
        /// Path for the forward commands (Forward12, forward11, forward21, Security and forward05).
        /// Their bodies also carry a numeric cmd field beside the cmd header.
        /// </summary>
        string OMScloud = "/OMS/cloud";
        /// <summary>
        /// 连接对象初始化方法
        /// </summary>
        public ValnerexConnector(string userId)
        {
            // USERID becomes the default user for every overload that has no user parameter, such
            // as GetDeviceByUser() and forward05.
            this.USERID = userId;
            // The partner id and password set here are the only inputs Cloudinit sends. No token
            // header goes with that request, because this request is what produces the token.
            this.PARTNERID = "PARTNER_ID_PLACEHOLDER";
            this.PARTNERPASSWD = "PARTNER_PASSWORD_PLACEHOLDER";
            // Cloudinit already assigns TOKEN when the reply contains the word token, and this
            // line stores the same value again. If the reply lacks that word, TOKEN ends up
            // holding the raw reply text, because Cloudinit returns the reply unchanged in that
            // case.
            this.TOKEN = Cloudinit(this.PARTNERID, this.PARTNERPASSWD);
        }
        public ValnerexConnector(string userId,int urlstatus)
        {
            this.USERID = userId;
            this.PARTNERID = "PARTNER_ID_PLACEHOLDER";
            this.PARTNERPASSWD = "PARTNER_PASSWORD_PLACEHOLDER";
            // The second constructor runs the same four assignments. It returns only after the
            // JsonPost_cloudinit round trip for the token has come back, so creating a connector
            // always costs one request.
            this.TOKEN = Cloudinit(this.PARTNERID, this.PARTNERPASSWD);
        }
        #region "基础属性"
        /// <summary>
        /// 接口验证标识
        /// </summary>
        /// <value>The token.</value>
        public string TOKEN { get; set; }
        /// <summary>
        /// 验证机构Id
        /// </summary>
        /// <value>The partneri.</value>
        public string PARTNERID { get; set; }
        /// <summary>
        /// 验证内部密码
        /// </summary>
        /// <value>The partner passwd.</value>
        public string PARTNERPASSWD { get; set; }
        /// <summary>
        ///提交用户ID
        /// </summary>
        /// <value>The user identifier.</value>
        public string USERID { get; set; }
        #endregion


        #region "公用Access方法"
        /// <summary>
        /// cloudinit接口
        /// </summary>
        /// <returns>The cloudinit.</returns>
        /// <param name="partnerId">Partner identifier.</param>
        /// <param name="partnerPasswd">Partner passwd.</param>
        public string Cloudinit(string partnerId, string partnerPasswd)
        {
            // Only the two credential fields go in the body. The cmd header on the shared AMS
            // endpoint names the operation.
            JObject submitData = new JObject();
            submitData["partnerId"] = partnerId;
            submitData["partnerPasswd"] = partnerPasswd;

            WebHeaderCollection head = new WebHeaderCollection();
            // The body alone does not say which operation is meant. The AMS path serves several
            // commands, and this header picks cloudinit among them.
            head.Add("cmd", "cloudinit");

            string result = JsonPost_cloudinit(submitData, head, BASE_URL + AMScloud);
            // A plain substring test decides whether to parse. A reply such as {"token":"abc"} is
            // parsed and cut down to abc, while any reply without that word is returned as the raw
            // string.
            if (result.Contains("token"))
            {
                // If the reply contains the word but is not a JSON object, the parse or the
                // JObject cast throws. Nothing here catches it, so the exception leaves Cloudinit
                // and, during construction, the constructor.
                JObject json = (JObject)JsonConvert.DeserializeObject(result);
                result = (string)json["token"];
                // Because this updates the instance's TOKEN, calling Cloudinit again later renews
                // the token that every following request on this connector sends.
                this.TOKEN = result;
            }
            return result;
        }


        /// <summary>
        /// bindDevice接口
        /// userId为手机号
        /// 绑定设备关系到云端
        /// </summary>
        /// <param name="userId">User identifier.</param>
        /// <param name="deviceId">Device identifier.</param>
        /// <param name="devicePasswd">Device passwd.</param>
        public string BindDevice(string userId, string deviceId, string devicePasswd)
        {
            // The body keys are the cloud's field names. In this overload userId is the caller's
            // value rather than USERID.
            JObject submitData = new JObject();
            submitData["userId"] = userId;
            submitData["deviceId"] = deviceId;
            submitData["devicePasswd"] = devicePasswd;

            WebHeaderCollection head = new WebHeaderCollection();
            // TOKEN is read at call time, so a token renewed by a later Cloudinit applies here at
            // once.
            head.Add("token", this.TOKEN);
            head.Add("cmd", "bindDevice");

            string result = JsonPost_cloudinit(submitData, head, BASE_URL + AMScloud);

            // This is the reduction shared by the status-returning calls. If the reply text
            // contains status, it is parsed and only its status value is returned; for example,
            // {"status":"1"} becomes 1. If the word appears only inside some other value,
            // status["status"] is null and null is returned. A reply without the word comes back
            // whole, so callers meet both shapes.
            if (result.Contains("status"))
            {
                JObject status = (JObject)JsonConvert.DeserializeObject(result);
                result = (string)status["status"];
            }
            return result;
        }
        /// <summary>
        /// bindDevice接口
        /// userId为“USERID”
        /// 绑定设备关系到云端
        /// </summary>
        /// <param name="deviceId">Device identifier.</param>
        /// <param name="devicePasswd">Device passwd.</param>
        public string BindDevice(string deviceId, string devicePasswd)
        {
            // Same request as the overload above, except that userId is taken from USERID set in
            // the constructor.
            JObject submitData = new JObject();
            submitData["userId"] = this.USERID;
            submitData["deviceId"] = deviceId;
            submitData["devicePasswd"] = devicePasswd;

            WebHeaderCollection head = new WebHeaderCollection();
            head.Add("token", this.TOKEN);
            head.Add("cmd", "bindDevice");

            string result = JsonPost_cloudinit(submitData, head, BASE_URL + AMScloud);

            if (result.Contains("status"))
            {
                JObject status = (JObject)JsonConvert.DeserializeObject(result);
                result = (string)status["status"];
            }
            return result;
        }
        /// <summary>
        /// unbindDevice接口 
        /// userId为手机号
        /// 解除云端设备关系接口
        /// </summary>
        /// <param name="userId">User identifier.</param>
        /// <param name="deviceId">Device identifier.</param>
        public string UnbindDevice(string userId, string deviceId)
        {
            // Unbinding sends only the user and device ids. No device password is posted, unlike
            // BindDevice.
            JObject submitData = new JObject();
            submitData["userId"] = userId;
            submitData["deviceId"] = deviceId;

            WebHeaderCollection head = new WebHeaderCollection();
            head.Add("token", this.TOKEN);
            head.Add("cmd", "unbindDevice");

            string result = JsonPost_cloudinit(submitData, head, BASE_URL + AMScloud);
            if (result.Contains("status"))
            {
                JObject status = (JObject)JsonConvert.DeserializeObject(result);
                result = (string)status["status"];
            }
            return result;
        }
        /// <summary>
        /// unbindDevice接口 
        /// userId为“USERID”
        /// 解除云端设备关系接口
        /// </summary>
        /// <param name="deviceId">Device identifier.</param>
        public string UnbindDevice(string deviceId)
        {
            // Uses USERID in place of a caller-supplied id. Otherwise the request matches the
            // two-argument UnbindDevice.
            JObject submitData = new JObject();
            submitData["userId"] = this.USERID;
            submitData["deviceId"] = deviceId;

            WebHeaderCollection head = new WebHeaderCollection();
            head.Add("token", this.TOKEN);
            head.Add("cmd", "unbindDevice");

            string result = JsonPost_cloudinit(submitData, head, BASE_URL + AMScloud);
            if (result.Contains("status"))
            {
                JObject status = (JObject)JsonConvert.DeserializeObject(result);
                result = (string)status["status"];
            }
            return result;
        }
        /// <summary>
        /// deviceUpdate接口 
        /// userId为手机号
        /// 更新设备名称,房间名等
        /// </summary>
        /// <param name="userId">User identifier.</param>
        /// <param name="deviceId">Device identifier.</param>
        /// <param name="deviceName">Device name.</param>
        /// <param name="roomName">Room name.</param>
        /// <param name="houseName">House name.</param>
        public string DeviceUpdate(string userId, string deviceId, string deviceName, string roomName, string houseName)
        {
            // deviceName, roomName and houseName are all sent in a single request under the cmd
            // deviceUpdate. The reply goes through the same status reduction as BindDevice.
            JObject submitData = new JObject();
            submitData["userId"] = userId;
            submitData["deviceId"] = deviceId;
            submitData["deviceName"] = deviceName;
            submitData["roomName"] = roomName;
            submitData["houseName"] = houseName;

            WebHeaderCollection head = new WebHeaderCollection();
            head.Add("token", this.TOKEN);
            head.Add("cmd", "deviceUpdate");

            string result = JsonPost_cloudinit(submitData, head, BASE_URL + AMScloud);
            if (result.Contains("status"))
            {
                JObject status = (JObject)JsonConvert.DeserializeObject(result);
                result = (string)status["status"];
            }
            return result;
        }
        /// <summary>
        /// deviceUpdate接口 
        /// userId为“USERID”
        /// 更新设备名称,房间名等
        /// </summary>
        /// <param name="deviceId">Device identifier.</param>
        /// <param name="deviceName">Device name.</param>
        /// <param name="roomName">Room name.</param>
        /// <param name="houseName">House name.</param>
        public string DeviceUpdate(string deviceId, string deviceName, string roomName, string houseName)
        {
            JObject submitData = new JObject();
            // USERID variant of DeviceUpdate. The rest of the body and the headers are identical.
            submitData["userId"] = this.USERID;
            submitData["deviceId"] = deviceId;
            submitData["deviceName"] = deviceName;
            submitData["roomName"] = roomName;
            submitData["houseName"] = houseName;

            WebHeaderCollection head = new WebHeaderCollection();
            head.Add("token", this.TOKEN);
            head.Add("cmd", "deviceUpdate");

            string result = JsonPost_cloudinit(submitData, head, BASE_URL + AMScloud);
            if (result.Contains("status"))
            {
                JObject status = (JObject)JsonConvert.DeserializeObject(result);
                result = (string)status["status"];
            }
            return result;
        }
        /// <summary>
        /// getDeviceByUser接口
        /// userId为手机号
        /// 获取用户的设备列表
        /// </summary>
        /// <param name="userId">User identifier.</param>
        public VALNEREX_devices GetDeviceByUser(string userId)
        {
            // Only the user id is posted. The whole reply is deserialized into VALNEREX_devices
            // rather than cut down to a status.
            JObject submitData = new JObject();
            submitData["userId"] = userId;

            WebHeaderCollection head = new WebHeaderCollection();
            head.Add("token", this.TOKEN);
            head.Add("cmd", "getDeviceByUser");


            string result = JsonPost_cloudinit(submitData, head, BASE_URL + AMScloud);
            // The value is made ahead of time so that a failed deserialization still returns
            // something. Its devices list is null in that case, whereas the parameterless overload
            // puts an empty list in its place.
            VALNEREX_devices devices = new VALNEREX_devices();
            try
            {
                // Json.NET matches reply properties to VALNEREX_devices and the nested Devices,
                // Device_childs and Data structs. A reply of JSON null deserializes to null, and
                // unboxing that into the struct throws, which the catch absorbs.
                devices = (VALNEREX_devices)JsonConvert.DeserializeObject(result, typeof(VALNEREX_devices));
            }
            catch (Exception e)
            {
                result = e.Message;
            }
            return devices;
        }
        /// <summary>
        /// getDeviceByUser接口
        /// userId为“USERID”
        /// 获取用户的设备列表
        /// </summary>
        public VALNEREX_devices GetDeviceByUser()
        {
            JObject submitData = new JObject();
            submitData["userId"] = this.USERID;

            WebHeaderCollection head = new WebHeaderCollection();
            head.Add("token", this.TOKEN);
            head.Add("cmd", "getDeviceByUser");

            string result = JsonPost_cloudinit(submitData, head, BASE_URL + AMScloud);
            VALNEREX_devices devices;
            try
            {
                devices = (VALNEREX_devices)JsonConvert.DeserializeObject(result, typeof(VALNEREX_devices));
            }
            catch (Exception e)
            {
                // On any failure, including a parse error or a null reply, the result carries an
                // empty, non-null devices list. Callers can then loop over devices.devices for
                // that case without checking for null.
                devices = new VALNEREX_devices();
                devices.devices = new List<Devices>();
                result = e.Message;
            }
            return devices;
        }
        /// <summary>
        /// forward12接口
        /// userid为手机号
        /// 云端转发接口12
        /// </summary>
        /// <param name="userid">User identifier.</param>
        /// <param name="gwID">Gw identifier.</param>
        /// <param name="devID">Dev identifier.</param>
        /// <param name="type">Type.</param>
        /// <param name="ep">Ep.</param>
        /// <param name="epType">Ep type.</param>
        /// <param name="epData">Ep data.</param>
        public _DEVICE_DATA Forward12(string userid, string gwID, string devID, string type, string ep, string epType, string epData)
        {
            // Both commands are sent: the header names forward12 and the body carries cmd 12,
            // together with the gateway, device and endpoint fields as strings.
            JObject submitData = new JObject();
            submitData["cmd"] = "12";
            submitData["gwID"] = gwID;
            submitData["devID"] = devID;
            submitData["type"] = type;
            submitData["ep"] = ep;
            submitData["epType"] = epType;
            submitData["epData"] = epData;
            WebHeaderCollection head = new WebHeaderCollection();
            head.Add("token", this.TOKEN);
            // Forward calls pass the user as a userid header instead of a body field.
            head.Add("userid", userid);
            head.Add("cmd", "forward12");

            // Forward commands go to the OMS path rather than AMS.
            string result = JsonPost_cloudinit(submitData, head, BASE_URL + OMScloud);
            _DEVICE_DATA devices;
            try
            {
                devices = (_DEVICE_DATA)JsonConvert.DeserializeObject(result,typeof(_DEVICE_DATA));
            }
            catch (Exception e)
            {
                // Any exception while deserializing yields a fresh _DEVICE_DATA instead of
                // propagating. A failure of the post itself inside JsonPost_cloudinit happens
                // before the try and is not caught here.
                devices = new _DEVICE_DATA();
                result = e.Message;
            }
            return devices;

        }

        /// <summary>
        /// forward12接口
        /// userid为“USERID”
        /// 云端转发接口12
        /// </summary>
        /// <param name="gwID">Gw identifier.</param>
        /// <param name="devID">Dev identifier.</param>
        /// <param name="type">Type.</param>
        /// <param name="ep">Ep.</param>
        /// <param name="epData">Ep data.</param>
        public _DEVICE_DATA Forward12(string gwID, string devID, string type, string ep, string epData)
        {
            JObject submitData = new JObject();
            submitData["cmd"] = "12";
            submitData["gwID"] = gwID;
            submitData["devID"] = devID;
            submitData["type"] = type;
            submitData["ep"] = ep;
            // This overload has no epType parameter, so epType is filled from the type argument.
            submitData["epType"] = type;
            submitData["epData"] = epData;
            WebHeaderCollection head = new WebHeaderCollection();
            head.Add("token", this.TOKEN);
            // The userid header comes from USERID set at construction.
            head.Add("userid", USERID);
            head.Add("cmd", "forward12");

            string result = JsonPost_cloudinit(submitData, head, BASE_URL + OMScloud);
            _DEVICE_DATA devices;
            try
            {
                devices = (_DEVICE_DATA)JsonConvert.DeserializeObject(result, typeof(_DEVICE_DATA));
            }
            catch (Exception e)
            {
                devices = new _DEVICE_DATA();
                result = e.Message;
            }
            return devices;

        }
        /// <summary>
        /// forward11接口
        /// userid为手机号
        /// 云端转发接口11
        /// </summary>
        /// <param name="userid">User identifier.</param>
        /// <param name="gwID">Gw identifier.</param>
        /// <param name="devID">Dev identifier.</param>
        public void forward11(string userid, string gwID, string devID)
        {
            JObject submitData = new JObject();
            // Body cmd 11 carries only the gateway and device ids.
            submitData["cmd"] = "11";
            submitData["gwID"] = gwID;
            submitData["devID"] = devID;

            WebHeaderCollection head = new WebHeaderCollection();
            head.Add("token", this.TOKEN);
            head.Add("userid", userid);
            head.Add("cmd", "forward11");

            string result = JsonPost_cloudinit(submitData, head, BASE_URL + OMScloud);
            // The reply is parsed for its status, but the method returns nothing. A reply that
            // contains status but is not a JSON object still throws out of this method.
            if (result.Contains("status"))
            {
                JObject status = (JObject)JsonConvert.DeserializeObject(result);
                result = (string)status["status"];
            }
            return;

        }
        /// <summary>
        /// forwar21接口
        /// userid为手机号
        /// 云端转发接口forwar21
        /// </summary>
        /// <param name="userid">User identifier.</param>
        /// <param name="gwID">Gw identifier.</param>
        /// <param name="devID">Dev identifier.</param>
        public string forward21(string userid, string gwID, string devID)
        {
            JObject submitData = new JObject();
            submitData["cmd"] = "21";
            submitData["gwID"] = gwID;
            // mode 3 is sent with cmd 21 here, whereas Security sends mode 0 under the same cmd
            // and header.
            submitData["mode"] = "3";
            submitData["devID"] = devID;

            WebHeaderCollection head = new WebHeaderCollection();
            head.Add("token", this.TOKEN);
            head.Add("userid", userid);
            head.Add("cmd", "forward21");

            string result = JsonPost_cloudinit(submitData, head, BASE_URL + OMScloud);

            if (result.Contains("status"))
            {
                JObject status = (JObject)JsonConvert.DeserializeObject(result);
                result = (string)status["status"];
            }
            return result;

        }
        /// <summary>
        /// forward21接口
        /// userid为手机号
        /// 云端转发布撤防接口forwar21
        /// </summary>
        /// <param name="userid">User identifier.</param>
        /// <param name="gwID">Gw identifier.</param>
        /// <param name="devID">Device identifier.</param>
        /// <param name="type">Type.</param>
        /// <param name="epType">Ep type.</param>
        /// <param name="ep">Ep.</param>
        /// <param name="epStatus">Ep status.</param>
        public string Security(string userid, string gwID, string devID, string type, string epType, string ep, string epStatus)
        {
            JObject submitData = new JObject();
            submitData["cmd"] = "21";
            submitData["gwID"] = gwID;
            // Security posts the same forward21 command as forward21, but with mode 0 and with the
            // type, epType, ep and epStatus fields added.
            submitData["mode"] = "0";
            submitData["devID"] = devID;
            submitData["type"] = type;
            submitData["epType"] = epType;
            submitData["ep"] = ep;
            submitData["epStatus"] = epStatus;

            WebHeaderCollection head = new WebHeaderCollection();
            // The header name here is upper-case TOKEN. WebHeaderCollection treats header names
            // case-insensitively, and so does the HTTP standard.
            head.Add("TOKEN", this.TOKEN);
            head.Add("userid", userid);
            head.Add("cmd", "forward21");

            string result = JsonPost_cloudinit(submitData, head, BASE_URL + OMScloud);

            if (result.Contains("status"))
            {
                JObject status = (JObject)JsonConvert.DeserializeObject(result);
                result = (string)status["status"];
            }
            return result;

        }


        /// <summary>
        /// forward05接口
        /// userid为“USERID”
        /// 云端转发网关搜索
        /// </summary>
        /// <param name="gwID">Gw identifier.</param>
        /// <param name="gwPwd">Gw password.</param>
        /// <param name="data">Data.</param>
        public string forward05(string gwID, string gwPwd,string data)
        {
            JObject submitData = new JObject();
            // cmd 05 with mode 0. The gateway password travels in the body with the free-form data
            // string, and the user header comes from USERID.
            submitData["cmd"] = "05";
            submitData["mode"] = "0";
            submitData["gwID"] = gwID;
            submitData["gwPwd"] = gwPwd;
            submitData["data"] = data;

            WebHeaderCollection head = new WebHeaderCollection();
            head.Add("token", this.TOKEN);
            head.Add("userid", USERID);
            head.Add("cmd", "forward05");

            string result = JsonPost_cloudinit(submitData, head, BASE_URL + OMScloud);

            if (result.Contains("status"))
            {
                JObject status = (JObject)JsonConvert.DeserializeObject(result);
                result = (string)status["status"];
            }
            return result;

        }

        #endregion
    }
    #endregion

    #region "相关数据格式"

    /// <summary>
    /// One endpoint of a child device in device lists. Every field is a string, and Json.NET
    /// converts numeric JSON values into strings when it fills them.
    /// </summary>
    public struct Data
    {
        public string ep { get; set; }
        public string epData { get; set; }
        public string epName { get; set; }
        public string epStatus { get; set; }
        public string epType { get; set; }
    }
    /// <summary>
    /// A child device. deviceType is the exact string code that GetGwDeviceType matches to choose a
    /// category, and data lists the child's endpoints.
    /// </summary>
    public struct Device_childs
    {
        public string deviceName { get; set; }
        public string status { get; set; }
        public string roomName { get; set; }
        public string deviceType { get; set; }
        public List<Data> data { get; set; }
        public string roomId { get; set; }
        public string device_childId { get; set; }
    }
    /// <summary>
    /// A top-level device entry. device_childs holds its children, and every other field is kept as
    /// a string, including isAdmin and mode.
    /// </summary>
    public struct Devices
    {
        public List<Device_childs> device_childs { get; set; }
        public string houseName { get; set; }
        public string deviceName { get; set; }
        public string status { get; set; }
        public string roomName { get; set; }
        public string deviceType { get; set; }
        public string deviceModel { get; set; }
        public string isAdmin { get; set; }
        public string deviceAlias { get; set; }
        public string deviceId { get; set; }
        public string mode { get; set; }
    }
    /// <summary>
    /// Root of a getDeviceByUser reply. The devices list is filled only when the JSON has a devices
    /// array and stays null otherwise. As a struct, a copy shares the same List instance, so
    /// changes to that list show through every copy.
    /// </summary>
    public struct VALNEREX_devices
    {
        public List<Devices> devices { get; set; }
    }
    #endregion

    /// <summary>
    /// 控制系统调用方法
    /// </summary>
    public class ValnerexDevice : Valnerex_DATA
    {
        /// <summary>
        /// 获取设备类型列表
        /// </summary>
        /// <param name="type">Type.</param>
        public static GOODS_DEVICEMODEL GetDeviceModel(string type)
        {
            // status is set here and not read from the reply. It becomes 0 after a successful post
            // and parse and -1 if either throws, so callers should test status.
            GOODS_DEVICEMODEL model = new GOODS_DEVICEMODEL();
            JObject submitData = new JObject();
            submitData["Type"] = type;
            WebHeaderCollection head = new WebHeaderCollection();
            // Headers cmd equip and Type product select the operation on ASD_URL. The requested
            // type goes in the body under the key Type.
            head.Add("cmd", "equip");
            head.Add("Type", "product");
            try
            {
                // This calls the static JsonPost_Cloudinit of Valnerex_DATA, spelled with a
                // capital C, which is a different member from the instance JsonPost_cloudinit the
                // connector uses.
                string resualt = Valnerex_DATA.JsonPost_Cloudinit(submitData, head, Valnerex_DATA.ASD_URL);
                model = JsonConvert.DeserializeObject<GOODS_DEVICEMODEL>(resualt);
                // This overwrites any status the reply carried. A JSON null reply gives a default
                // struct with a null Goods_Device list, and status still becomes 0.
                model.status = 0;
            }
            catch (Exception)
            {
                // The Goods_Device list stays null here, because model keeps its first default
                // value whenever the post or the parse throws.
                model.status = -1;
            }
            return model;
        }

        /// <summary>
        /// 房间内设备列表
        /// </summary>
        /// <param="gwID">guid</param>
        public static ROOM_DEVICE ROOM_GWDEVICE(string gwID)
        {
            // debug reports the outcome as a string: 0 after grouping succeeds, -1 when fetching
            // or grouping throws.
            ROOM_DEVICE item = new ROOM_DEVICE();
            try
            {
                // Reads the gateway's children through WL_Control and groups them. If the child
                // list is null, Enumerable.Where throws ArgumentNullException, which lands in the
                // catch below.
                item = GetGwDeviceType(WL_Control.Get_GwRefreshDevice(gwID).device_childs);
                item.debug = "0";
            }
            catch
            {
                // On failure Top_Data is null, not six empty groups, because item was never
                // replaced by GetGwDeviceType's result.
                item.debug = "-1";
            }
            return item;
        }
        /// <summary>
        /// 分页获取设备列表
        /// </summary>
        /// <param name="IdName">Identifier name.</param>
        public static GW_DEVICE GetGwidDevices(string IdName)
        {
            // Sends only IdName, with headers cmd room and Type gwidpassword, and deserializes the
            // whole reply into GW_DEVICE. The request carries no page number or size.
            GW_DEVICE gw_device = new GW_DEVICE();
            try
            {
                JObject submitData = new JObject();
                submitData["IdName"] = IdName;
                WebHeaderCollection head = new WebHeaderCollection();
                head.Add("cmd", "room");
                head.Add("Type", "gwidpassword");
                string resualt = Valnerex_DATA.JsonPost_Cloudinit(submitData, head, Valnerex_DATA.ASD_URL);
                gw_device = JsonConvert.DeserializeObject<GW_DEVICE>(resualt);

            }
            catch
            {
                // Any failure, in either the post or the parse, returns a GW_DEVICE whose Device
                // list and IdName are both null.
                gw_device = new GW_DEVICE();
            }
            return gw_device;
        }

        /// <summary>
        /// 房间内设备分类
        /// </summary>
        /// <param name="rldc">rldc</param>
        protected static ROOM_DEVICE GetGwDeviceType(List<Device_childs> rldc)
        {
            // Top_Data is created first so the six categories can be appended in a fixed order.
            ROOM_DEVICE item = new ROOM_DEVICE();
            item.Top_Data = new List<DEVICE_TOP>();

            // Each category is a separate pass over rldc using exact, case-sensitive string
            // equality. Checked across all six lists, no code appears in two of them, so a child
            // lands in at most one group. A code found in none of them, such as 11 or 71, is left
            // out of the result.
            List<Device_childs> IllumiNation = rldc.Where(x =>
                    x.deviceType == "12" ||
                    x.deviceType == "13" ||
                    x.deviceType == "57" ||
                    x.deviceType == "58" ||
                    x.deviceType == "59" ||
                    x.deviceType == "60" ||
                    x.deviceType == "61" ||
                    x.deviceType == "62" ||
                    x.deviceType == "63" ||
                    x.deviceType == "64" ||
                    x.deviceType == "72" ||
                    x.deviceType == "73" ||
                    x.deviceType == "74" ||
                    x.deviceType == "90" ||
                    x.deviceType == "91" ||
                    x.deviceType == "92" ||
                    x.deviceType == "93" ||
                    x.deviceType == "D7").ToList();
            // Lower-case a0 and a1 belong here, while upper-case A0 goes to the monitoring list
            // and A1 to the composite list. The letter case of a code therefore decides its
            // category.
            List<Device_childs> Control = rldc.Where(x =>
                    x.deviceType == "15" ||
                    x.deviceType == "16" ||
                    x.deviceType == "21" ||
                    x.deviceType == "22" ||
                    x.deviceType == "23" ||
                    x.deviceType == "24" ||
                    x.deviceType == "25" ||
                    x.deviceType == "28" ||
                    x.deviceType == "29" ||
                    x.deviceType == "50" ||
                    x.deviceType == "51" ||
                    x.deviceType == "53" ||
                    x.deviceType == "65" ||
                    x.deviceType == "66" ||
                    x.deviceType == "77" ||
                    x.deviceType == "78" ||
                    x.deviceType == "79" ||
                    x.deviceType == "80" ||
                    x.deviceType == "81" ||
                    x.deviceType == "82" ||
                    x.deviceType == "83" ||
                    x.deviceType == "84" ||
                    x.deviceType == "85" ||
                    x.deviceType == "86" ||
                    x.deviceType == "87" ||
                    x.deviceType == "88" ||
                    x.deviceType == "89" ||
                    x.deviceType == "94" ||
                    x.deviceType == "95" ||
                    x.deviceType == "96" ||
                    x.deviceType == "97" ||
                    x.deviceType == "98" ||
                    x.deviceType == "99" ||
                    x.deviceType == "D9" ||
                    x.deviceType == "DA" ||
                    x.deviceType == "E2" ||
                    x.deviceType == "E4" ||
                    x.deviceType == "a0" ||
                    x.deviceType == "a1").ToList();
            // Upper-case B0 is placed here, while lower-case b0 goes to the composite list.
            List<Device_childs> Safety = rldc.Where(x =>
                    x.deviceType == "01" ||
                    x.deviceType == "02" ||
                    x.deviceType == "03" ||
                    x.deviceType == "04" ||
                    x.deviceType == "05" ||
                    x.deviceType == "06" ||
                    x.deviceType == "07" ||
                    x.deviceType == "08" ||
                    x.deviceType == "09" ||
                    x.deviceType == "10" ||
                    x.deviceType == "26" ||
                    x.deviceType == "27" ||
                    x.deviceType == "40" ||
                    x.deviceType == "43" ||
                    x.deviceType == "67" ||
                    x.deviceType == "68" ||
                    x.deviceType == "69" ||
                    x.deviceType == "70" ||
                    x.deviceType == "75" ||
                    x.deviceType == "76" ||
                    x.deviceType == "A4" ||
                    x.deviceType == "A5" ||
                    x.deviceType == "A6" ||
                    x.deviceType == "B0" ||
                    x.deviceType == "C0").ToList();
            // Four-character codes 1702 and 1703 sit beside two-character ones. Equality is on the
            // whole string, so 17 matches here, but 1704 matches no list at all.
            List<Device_childs> Monitoration = rldc.Where(x =>
                    x.deviceType == "17" ||
                    x.deviceType == "1702" ||
                    x.deviceType == "1703" ||
                    x.deviceType == "18" ||
                    x.deviceType == "19" ||
                    x.deviceType == "20" ||
                    x.deviceType == "41" ||
                    x.deviceType == "42" ||
                    x.deviceType == "44" ||
                    x.deviceType == "46" ||
                    x.deviceType == "47" ||
                    x.deviceType == "A0").ToList();
            // Only the three codes 45, 48 and 49 count here. Each is absent from every other list.
            List<Device_childs> Health = rldc.Where(x =>
                    x.deviceType == "45" ||
                    x.deviceType == "48" ||
                    x.deviceType == "49").ToList();
            // Mixed-case codes b0, f0 and f1 match only as written. B9 and D8 are upper-case and
            // would not match b9 or d8.
            List<Device_childs> Composite = rldc.Where(x =>
                    x.deviceType == "00" ||
                    x.deviceType == "14" ||
                    x.deviceType == "30" ||
                    x.deviceType == "31" ||
                    x.deviceType == "32" ||
                    x.deviceType == "33" ||
                    x.deviceType == "34" ||
                    x.deviceType == "35" ||
                    x.deviceType == "36" ||
                    x.deviceType == "37" ||
                    x.deviceType == "38" ||
                    x.deviceType == "39" ||
                    x.deviceType == "52" ||
                    x.deviceType == "54" ||
                    x.deviceType == "55" ||
                    x.deviceType == "56" ||
                    x.deviceType == "A1" ||
                    x.deviceType == "A2" ||
                    x.deviceType == "B9" ||
                    x.deviceType == "D8" ||
                    x.deviceType == "b0" ||
                    x.deviceType == "f0" ||
                    x.deviceType == "f1" ||
                    x.deviceType == "31").ToList();
            // All six entries are added in this order on every call, even when a list is empty, so
            // a successful result always holds six items, with index 0 being Illumination_List.
            // For example, children typed 12, A0, a0 and 11 give one item each in
            // Illumination_List, Monitor_List and Control_List, and 11 is dropped.
            item.Top_Data.Add(new DEVICE_TOP()
            {
                TopName = "照明类",
                MapName = "Illumination_List",
                TopData = IllumiNation
            });
            item.Top_Data.Add(new DEVICE_TOP()
            {
                TopName = "控制类",
                MapName = "Control_List",
                TopData = Control
            });
            item.Top_Data.Add(new DEVICE_TOP()
            {
                TopName = "安防类",
                MapName = "Security_List",
                TopData = Safety
            });
            // MapName values are fixed keys such as Monitor_List, and TopName is the display label
            // shown with them.
            item.Top_Data.Add(new DEVICE_TOP()
            {
                TopName = "监测类",
                MapName = "Monitor_List",
                TopData = Monitoration
            });
            item.Top_Data.Add(new DEVICE_TOP()
            {
                TopName = "健康类",
                MapName = "Health_List",
                TopData = Health
            });
            // The composite group comes last, at index 5 of Top_Data.
            item.Top_Data.Add(new DEVICE_TOP()
            {
                TopName = "综合类",
                MapName = "Composite_List",
                TopData = Composite
            });
            // debug is left unset here; ROOM_GWDEVICE fills it in after this returns.
            return item;

        }

    }
    /// <summary>
    /// Reply shape for GetGwidDevices: a Device list of the same Devices struct used in user device
    /// lists, plus IdName.
    /// </summary>
    public struct GW_DEVICE
    {
        public List<Devices> Device { get; set; }
        public string IdName { get; set; }
    }
    /// <summary>
    /// Result of ROOM_GWDEVICE: six DEVICE_TOP groups and a debug string of 0 or -1. As a struct
    /// that holds a list, its copies share one Top_Data list.
    /// </summary>
    public struct ROOM_DEVICE
    {
        public List<DEVICE_TOP> Top_Data { get; set; }
        public string debug { get; set; }
    }
    /// <summary>
    /// One category. TopName is the display label, MapName a fixed key such as Control_List, and
    /// TopData the children whose deviceType matched.
    /// </summary>
    public struct DEVICE_TOP
    {
        public List<Device_childs> TopData { get; set; }
        public string TopName { get; set; }
        public string MapName { get; set; }
    }
    /// <summary>
    /// status is 0 or -1 as set by GetDeviceModel after the call, rather than a value taken from
    /// the reply.
    /// </summary>
    public struct GOODS_DEVICEMODEL
    {
        public List<Goods_Device> Goods_Device { get; set; }
        public int status { get; set; }

    }
    /// <summary>
    /// One product entry from the equip reply. Every field is a string, including Time, so no
    /// parsing or validation happens when it is filled.
    /// </summary>
    public struct Goods_Device
    {
        public string type { get; set; }
        public string TypeName { get; set; }
        public string ProductName { get; set; }
        // modelFileName 模型文件路径
        public string ModelFileName { get; set; }
        /// <summary>
        /// The model and image file names each come in three string forms, plain, Url and Urls.
        /// Nothing here builds or checks those values.
        /// </summary>
        public string ModelFileNameUrl { get; set; }
        public string ModelFileNameUrls { get; set; }
        public string ImageFileName { get; set; }
        public string ImageFileNameUrl { get; set; }
        public string ImageFileNameUrls { get; set; }
        //productModel 产品型号
        public string ProductModel { get; set; }
        public string Brand { get; set; }
        //Features 功能描述
        public string Features { get; set; }
        //technicalParameters 技术参数
        public string TechnicalParameters { get; set; }
        //time 上传时间
        public string Time { get; set; }

    }
}
