/*
 * Wraps member account and gateway calls to a cloud endpoint. Registration, login, binding and
 * unbinding each build a JSON body and a WebHeaderCollection whose cmd and type headers select the
 * operation. Each posts them through the inherited JsonPost_Cloudinit to ASD_URL and deserializes
 * the reply. Map upload instead sends raw image bytes to ASP_URL, with every parameter carried in
 * headers. The methods are static and share only the inherited URL fields; registration, login and
 * upload catch exceptions, while binding and unbinding let them reach the caller.
 */
using System.Net;
using Newtonsoft.Json;
using ObnoLix;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ObnoLix
{
    /// <summary>
    /// Registration reply, filled by Json.NET from JSON members of the same names. Status is the
    /// outcome code; on a local failure it is forced to "0", and Debug holds whatever reply text
    /// arrived.
    /// </summary>
    public struct ROOM_REGISTERED
    {
        public string Status { get; set; }
        public string Debug { get; set; }
        public string key { get; set; }
    }

    #region 网关登录类
    /// <summary>
    /// 网关登录返回类型
    /// </summary>
    public struct ROOM_LOGIN_OBJECT
    {
        public string Status { get; set; }
        public string Debug { get; set; }
        public string GwStatus { get; set; }
        public string HeadpoitaitUrl { get; set; }
        /// <summary>
        /// Filled from a JSON array of the same name; it stays null when the reply omits it or the
        /// call fails.
        /// </summary>
        public List<ROOM_LOGIN> ROOM_LOGIN { get; set; }

    }

    /// <summary>
    /// 网关情景Object
    /// </summary>
    public struct ROOM_LOGIN
    {
        public string ScenesName { get; set; }
        public string Layer { get; set; }
        public string MapUrl { get; set; }
        public string deviceId { get; set; }
        public string devicePassword { get; set; }
    }
    #endregion

    /// <summary>
    /// 成员类:
    /// 包含
    /// 成员验证
    /// 网关授权
    /// 网关情景创建
    /// 贴图上传
    /// 
    /// </summary>
    public class ValnerexMember : Valnerex_DATA
    {
        /// <summary>
        /// 成员注册
        /// </summary>
        /// <param name="IDName">成员ID号</param>
        /// <param name="IDpassword">成员密码</param>
        /// <param name="Email">绑定邮箱</param>
        /// <param name="Del">地域码</param>
        /// <returns>ROOM_REGISTERED 0:失败，1:成功(结构体具体信息)</returns>
        public static ROOM_REGISTERED ROOM_MemberRegistered(string IDName, string IDpassword, string Email, string Del)
        {
            // Starts as a default struct, so on any failure every field except Status ("0") and
            // Debug stays null.
            ROOM_REGISTERED roomRegistered = new ROOM_REGISTERED();
            // The cmd header routes the request to the room service and the type header picks the
            // operation. This call spells it "Type" and the others "type", which HTTP treats as
            // the same header name.
            WebHeaderCollection header = new WebHeaderCollection();
            header.Add("cmd", "room");
            header.Add("Type", "registered");
            JObject jo = new JObject();
            jo["IdName"] = IDName;
            jo["IdPassword"] = IDpassword;
            jo["Email"] = Email;
            jo["Del"] = Del;
            string strBack = String.Empty;
            try
            {
                // If the post throws, strBack is still empty and so is Debug. If only the
                // deserialization throws, Debug keeps the raw reply for inspection.
                strBack = Valnerex_DATA.JsonPost_Cloudinit(jo, header, ASD_URL);
                roomRegistered = (ROOM_REGISTERED)JsonConvert.DeserializeObject(strBack, typeof(ROOM_REGISTERED));
            }
            catch (Exception)
            {
                roomRegistered.Status = "0";
                roomRegistered.Debug = strBack;
            }
            return roomRegistered;
        }
        /// <summary>
        /// 成员登陆
        /// </summary>
        /// <param name="IDName">成员ID名</param>
        /// <param name="IDpassword">成员ID密码</param>
        /// <returns>ROOM_LOGIN_OBJECT[情景数组信息](详见结构体信息)</returns>
        public static ROOM_LOGIN_OBJECT ROOM_MemberLogin(string IDName, string IDpassword)
        {
            ROOM_LOGIN_OBJECT roomLogin = new ROOM_LOGIN_OBJECT();
            WebHeaderCollection header = new WebHeaderCollection();
            header.Add("cmd", "room");
            header.Add("type", "login");
            JObject jo = new Newtonsoft.Json.Linq.JObject();
            jo.Add("IdName", IDName);
            jo.Add("IdPassword", IDpassword);
            string strBack = String.Empty;
            try
            {
                strBack = Valnerex_DATA.JsonPost_Cloudinit(jo, header, ASD_URL);
                // Unlike registration, the catch here leaves Status null rather than "0", so a
                // failed login shows up as a missing Status with the reply text in Debug.
                roomLogin = (ROOM_LOGIN_OBJECT)JsonConvert.DeserializeObject(strBack, typeof(ROOM_LOGIN_OBJECT));
            }
            catch
            {
                roomLogin.Debug = strBack;
            }
            return roomLogin;
        }

        /// <summary>
        /// 授权绑定网关
        /// </summary>
        /// <param name="IDName">成员ID</param>
        /// <param name="gwID">网关ID</param>
        /// <param name="Passwd">ID密码</param>
        /// <param name="RoomName">房间名</param>
        /// <param name="HouseName">房子名称</param>
        /// <returns></returns>
        public static string ROOM_BINDING_(string IDName, string gwID, string Passwd,
            string RoomName, string HouseName)
        {
            //房子名称
            string houseName = HouseName;
            //状态
            string status = String.Empty;
            //房间名
            string roomName = RoomName;
            //设备名称
            string deviceName = String.Empty;
            //设备类型
            string deviceType = String.Empty;
            //设备型号
            string deviceModel = String.Empty;
            //是否自己的
            string isAdmin = String.Empty;
            //设备ID
            string deviceId = gwID;
            //设备别名
            string deviceAlias = String.Empty;
            //模式
            string mode = String.Empty;
            string devicePassword = Passwd;
            WebHeaderCollection header = new WebHeaderCollection();
            header.Add("cmd", "room");
            header.Add("type", "Binding");
            // The empty locals are still sent, so the body always carries all twelve keys, seven
            // of them as empty strings.
            JObject json = new JObject();
            json["IdName"] = IDName;
            json["houseName"] = houseName;
            json["status"] = status;
            json["deviceName"] = deviceName;
            json["roomName"] = roomName;
            json["deviceType"] = deviceType;
            json["deviceModel"] = deviceModel;
            json["isAdmin"] = isAdmin;
            json["deviceId"] = deviceId;
            json["deviceAlias"] = deviceAlias;
            json["mode"] = mode;
            json["devicePassword"] = devicePassword;
            // There is no try block here, so network errors reach the caller as exceptions.
            string back = Valnerex_DATA.JsonPost_Cloudinit(json, header, ASD_URL);
            // A string dictionary accepts numbers and booleans as strings but throws if any reply
            // value is an object or array. The indexer below throws KeyNotFoundException when
            // status is absent.
            Dictionary<string, string> ret =
                (Dictionary<string, string>)JsonConvert.DeserializeObject(back, typeof(Dictionary<string, string>));
            return ret["status"].ToString();
        }


        /// <summary>
        /// Sends only the member and gateway IDs. The reply is read as a JObject, so nested values
        /// are tolerated, but a reply without status makes ToString throw NullReferenceException,
        /// and all exceptions reach the caller.
        /// </summary>
        public static string ROOM_UNBIND_BINDING_(string IDName, string gwID)
        {
            WebHeaderCollection header = new WebHeaderCollection();
            header.Add("cmd", "room");
            header.Add("type", "unbind");
            JObject json = new JObject();
            json["IdName"] = IDName;
            json["deviceId"] = gwID;
            string back = Valnerex_DATA.JsonPost_Cloudinit(json, header, ASD_URL);
            JObject ret = (JObject)JsonConvert.DeserializeObject(back, typeof(JObject));
            return ret["status"].ToString();
        }

        /// <summary>
        /// 成员系统地图上传
        /// </summary>
        /// <param name="Texturebytes"></param>
        /// <param name="fileName"></param>
        /// <param name="IdName"></param>
        /// <param name="ScenseName"></param>
        /// <param name="mt"></param>
        /// <returns></returns>
        public static string ROOM_MAPUPLOAD(byte[] Texturebytes, string fileName, string IdName, string ScenseName, MapType mt)
        {
            // The check uses Contains and is case-sensitive: "floor" becomes "floor.png",
            // "Floor.PNG" becomes "Floor.PNG.png", and "a.jpg.bak" is left unchanged.
            if (!fileName.Contains(".png") && !fileName.Contains(".jpg"))
            {
                fileName = fileName + ".png";
            }
            string back;
            try
            {
                // Building the headers inside the try also turns header validation errors into a
                // returned message.
                WebHeaderCollection header = new WebHeaderCollection();
                header.Add("cmd", "upmap");
                header.Add("IdName", IdName);
                header.Add("Scenes", ScenseName);
                header.Add("mapname", fileName);
                // The enum is sent by member name, or as its number if mt holds an undefined
                // value.
                header.Add("type", mt.ToString());
                back = Valnerex_DATA.MapPost_cloudinit(Texturebytes, header, ASP_URL);
            }
            catch (Exception e)
            {
                // Errors come back in the same string as a successful reply, so callers can only
                // tell them apart by content.
                back = e.Message;
            }
            return back;
        }

    }
}
