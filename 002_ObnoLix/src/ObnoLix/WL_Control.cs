/*
 * Sends on/off commands to devices behind a gateway and fetches a gateway's device list. Both go
 * as JSON posts through the inherited JsonPost_Cloudinit to ASS_URL, with header cmd=room and a
 * Type of control or refresh. Button_off_onclick and Button_on_onclick map a device type code to a
 * fixed epData string, call DeviceConnector once, and turn its numeric status into 0 (off), 1 (on)
 * or 2 (unknown). DeviceConnector builds the command body, posts it and parses the reply into an
 * int, letting any failure throw to its caller. Get_GwRefreshDevice deserializes the reply into
 * GW_DEVICE_CHILDS and falls back to an empty struct on any exception.
 */
using System.Collections.Generic;
using System;
using Newtonsoft.Json.Linq;
using System.Net;
using Newtonsoft.Json;
namespace ObnoLix
{
    /// <summary>
    /// All members are static; they rely on JsonPost_Cloudinit and ASS_URL from the Valnerex_DATA
    /// base class.
    /// </summary>
    public class WL_Control : Valnerex_DATA
    {

        #region dialog_test data
        static Dictionary<string, int> Dict_off;
        static Dictionary<string, int> Dict_on;
        #endregion

        /// <summary>
        /// 开关off按钮事件
        /// </summary>
        /// <param name="gwID">网关Id</param>
        /// <param name="devID">设备Id</param>
        /// <param name="type">设备类型</param>
        /// <param name="ep">数据接口</param>
        /// <returns>0-关    1-开    2-未知</returns>
        public static int Button_off_onclick(string gwID,string devID,string type,string ep)
        {
            // Each listed type sends exactly one request. An unlisted type sends nothing and
            // returns 2.
            int status = -1;
            // The try turns any exception from DeviceConnector into 2, so callers never see an
            // exception; this covers a failed post and a reply that int.Parse cannot read.
            try
            {
                // Matching is exact and case-sensitive, so for example "e2" or " 11" matches no
                // case and sends nothing.
                switch (type)
                {
                    // The epData strings differ per type and between off and on. For example, type
                    // 11 sends "0" here and "1" in Button_on_onclick, while type 29 sends "22"
                    // here and "20" there, so a change to one side of a pair usually needs the
                    // other.
                    case "11":
                        status = DeviceConnector(gwID, devID, type, ep, "0");//照明开关
                        break;
                    case "12":
                        status = DeviceConnector(gwID, devID, type, ep, "0");//窗帘
                        break;
                    case "13":
                        status = DeviceConnector(gwID, devID, type, ep, "000");//一路继电器
                        break;
                    case "15":
                        status = DeviceConnector(gwID, devID, type, ep, "10");//插座
                        break;
                    case "16":
                        status = DeviceConnector(gwID, devID, type, ep, "0");//二路继电器
                        break;
                    case "25"://插座
                        status = DeviceConnector(gwID, devID, type, ep, "3");
                        break;
                    case "26"://二路继电器
                        status = DeviceConnector(gwID, devID, type, ep, "3");
                        break;
                    case "27"://双开
                        status = DeviceConnector(gwID, devID, type, ep, "4");
                        break;
                    case "28"://三开
                        status = DeviceConnector(gwID, devID, type, ep, "10");
                        break;
                    case "29"://智能窗帘
                        status = DeviceConnector(gwID, devID, type, ep, "22");
                        break;
                    case "50"://单电器 51-双层窗帘
                        status = DeviceConnector(gwID, devID, type, ep, "0");
                        break;
                    case "51":
                        status = DeviceConnector(gwID, devID, type, ep, "0");
                        break;
                    case "61"://单火线开关
                        status = DeviceConnector(gwID, devID, type, ep, "0");
                        break;
                    case "62"://二按键
                        status = DeviceConnector(gwID, devID, type, ep, "0");
                        break;
                    case "63"://三按键
                        status = DeviceConnector(gwID, devID, type, ep, "0");
                        break;
                    case "67"://单火线开关
                        status = DeviceConnector(gwID, devID, type, ep, "2");
                        break;
                    case "68"://二按键
                        status = DeviceConnector(gwID, devID, type, ep, "2");
                        break;
                    case "69"://三按键
                        status = DeviceConnector(gwID, devID, type, ep, "2");
                        break;
                    case "70"://智能红外
                        status = DeviceConnector(gwID, devID, type, ep, "12");
                        break;
                    case "77"://摄像头
                        status = DeviceConnector(gwID, devID, type, ep, "10");
                        break;
                    case "78"://声光报警器
                        status = DeviceConnector(gwID, devID, type, ep, "00");
                        break;
                    case "80"://二路窗帘开关
                        status = DeviceConnector(gwID, devID, type, ep, "0000");
                        break;
                    case "81"://二路窗帘开关
                        status = DeviceConnector(gwID, devID, type, ep, "0000");
                        break;
                    case "90"://插座
                        status = DeviceConnector(gwID, devID, type, ep, "2000");
                        break;
                    case "91"://声光报警器
                        status = DeviceConnector(gwID, devID, type, ep, "1000");
                        break;
                    case "E2"://无线应答模块
                        // E2 is the only type code that is not purely numeric, and it sends a
                        // 13-character epData string.
                        status = DeviceConnector(gwID, devID, type, ep, "1211100000000");
                        break;
                }
                // 0 only when the cloud took the command (status 0); a refusal, or no command sent,
                // gives 2.
                return status == 0 ? 0 : 2; //关
            }
            catch
            {
                // This method never returns 1: a successful off gives 0, and every other outcome
                // gives 2.
                return 2;
            }
        }
        /// <summary>
        /// 开关on按钮事件
        /// </summary>
        /// <param name="gwID">网关Id</param>
        /// <param name="devID">设备Id</param>
        /// <param name="type">设备类型</param>
        /// <param name="ep">数据接口</param>
        /// <returns>0-关    1-开    2-未知</returns>
        public static int Button_on_onclick(string gwID, string devID, string type, string ep)
        {
            // -1 matches no success code, so a type with no case below ends as 2.
            int status = -1;
            try
            {
                // Uses the same type codes as Button_off_onclick, but with the on-side epData
                // values; for example, type 13 sends "100" here, the same value as type 12.
                switch (type)
                {
                    case "11":
                        status = DeviceConnector(gwID, devID, type, ep, "1");//照明开关 
                        break;
                    case "12":
                        status = DeviceConnector(gwID, devID, type, ep, "100");//窗帘
                        break;
                    case "13":
                        status = DeviceConnector(gwID, devID, type, ep, "100");
                        break;
                    case "15":
                        status = DeviceConnector(gwID, devID, type, ep, "11");//插座
                        break;
                    case "16":
                        status = DeviceConnector(gwID, devID, type, ep, "1");//二路继电器
                        break;
                    case "25"://插座
                        status = DeviceConnector(gwID, devID, type, ep, "2");
                        break;
                    case "26"://二路继电器
                        status = DeviceConnector(gwID, devID, type, ep, "4");
                        break;
                    case "27"://双开
                        status = DeviceConnector(gwID, devID, type, ep, "2");
                        break;
                    case "28"://三开
                        status = DeviceConnector(gwID, devID, type, ep, "11");
                        break;
                    case "29"://智能窗帘
                        status = DeviceConnector(gwID, devID, type, ep, "20");
                        break;
                    case "50"://单电器 51-双层窗帘
                        status = DeviceConnector(gwID, devID, type, ep, "1");
                        break;
                    case "51":
                        status = DeviceConnector(gwID, devID, type, ep, "1");
                        break;
                    case "61"://单火线开关
                        status = DeviceConnector(gwID, devID, type, ep, "1");
                        break;
                    case "62"://二按键
                        status = DeviceConnector(gwID, devID, type, ep, "1");
                        break;
                    case "63"://三按键
                        status = DeviceConnector(gwID, devID, type, ep, "1");
                        break;
                    case "67"://单火线开关
                        status = DeviceConnector(gwID, devID, type, ep, "1");
                        break;
                    case "68"://二按键
                        status = DeviceConnector(gwID, devID, type, ep, "1");
                        break;
                    case "69"://三按键
                        status = DeviceConnector(gwID, devID, type, ep, "1");
                        break;
                    case "70"://智能红外
                        status = DeviceConnector(gwID, devID, type, ep, "11");
                        break;
                    case "77"://摄像头
                        status = DeviceConnector(gwID, devID, type, ep, "11");
                        break;
                    case "78"://声光报警器
                        status = DeviceConnector(gwID, devID, type, ep, "01");
                        break;
                    case "80"://二路窗帘开关
                        status = DeviceConnector(gwID, devID, type, ep, "0100");
                        break;
                    case "81"://二路窗帘开关
                        status = DeviceConnector(gwID, devID, type, ep, "0100");
                        break;
                    case "90"://插座
                        status = DeviceConnector(gwID, devID, type, ep, "2255");
                        break;
                    case "91"://声光报警器
                        status = DeviceConnector(gwID, devID, type, ep, "1510");
                        break;
                    case "E2"://无线应答模块
                        status = DeviceConnector(gwID, devID, type, ep, "1111100000000");
                        break;
                }
                // As in the off case, 1 only when the cloud took the command.
                return status == 0 ? 1 : 2;//开
            }
            catch
            {
                // This method never returns 0: a successful on gives 1, and every other outcome
                // gives 2.
                return 2;
            }
        }
        /// <summary>
        /// 控制连接器
        /// </summary>
        /// <param name="gwID">网关Id</param>
        /// <param name="devID">设备Id</param>
        /// <param name="type">设备类型</param>
        /// <param name="ep">数据接口</param>
        /// <param name="epData">设置数据字段</param>
        /// <returns>[Int 类型]处理过程状态(0表示正常，1表示失败)</returns>
        public static int DeviceConnector(string gwID, string devID, string type, string ep, string epData)
        {
            // Sets cmd to the fixed value "12" and copies type into both type and epType, so the
            // type code goes out twice in the body.
            JObject Jtest = new JObject();
            Jtest["cmd"] = "12";
            Jtest["gwID"] = gwID;
            Jtest["devID"] = devID;
            Jtest["type"] = type;
            Jtest["ep"] = ep;
            Jtest["epType"] = type;
            Jtest["epData"] = epData;

            // Type is "control" here and "refresh" in Get_GwRefreshDevice; cmd is "room" in both.
            WebHeaderCollection Jheaders = new WebHeaderCollection();
            Jheaders.Add("cmd", "room");
            Jheaders.Add("Type", "control");

            // There is no try here, so a failed post or an unreadable reply throws to the caller;
            // in both button methods that becomes 2.
            string rewsult = JsonPost_Cloudinit(Jtest, Jheaders, ASS_URL);
            // This is a plain substring test on the reply. A reply containing "status" anywhere is
            // parsed as a JSON object and its status value is read as text, so {"status":0} yields
            // "0". A reply without it, such as "1", is parsed directly as the number.
            if (rewsult.Contains("status"))
            {
                // A reply that contains "status" but is not a JSON object makes this parse or cast
                // throw.
                JObject Jsn = (JObject)JsonConvert.DeserializeObject(rewsult);
                rewsult = (string)Jsn["status"];
            }
            // int.Parse throws on non-numeric text, and on a null status value. Any number the
            // server sends is returned as-is, but only 0 counts as success in the button methods.
            return int.Parse(rewsult);
        }
        /// <summary>
        /// 获取远程网关刷新数据 
        /// </summary>
        /// <param name="gwID">网关Id</param>
        /// <returns> 网关Id 网关刷新信息（设备Id，设备名称，设备类型） </returns>
        public static GW_DEVICE_CHILDS Get_GwRefreshDevice(string gwID)
        {
            // Starts as a default struct so a value is always returned; gwID and device_childs
            // stay null until deserialization fills them.
            GW_DEVICE_CHILDS DEVICE_CHILDSjson;
            DEVICE_CHILDSjson = new GW_DEVICE_CHILDS();

            try
            {
                JObject Jtest = new JObject();
                // The request body carries only gwID.
                Jtest["gwID"] = gwID;
                WebHeaderCollection Jheaders = new WebHeaderCollection();
                Jheaders.Add("cmd", "room");
                Jheaders.Add("Type", "refresh");
                string result = JsonPost_Cloudinit(Jtest, Jheaders, ASS_URL);

                // If the reply is the JSON literal null, deserialization yields null, and unboxing
                // that into the struct throws, which lands in the catch.
                DEVICE_CHILDSjson = (GW_DEVICE_CHILDS)JsonConvert.DeserializeObject(result, typeof(GW_DEVICE_CHILDS)); //方式转换JSON 

            }
            catch
            {
                // Any failure returns a struct with both properties null, so callers must
                // null-check device_childs before iterating it.
                DEVICE_CHILDSjson = new GW_DEVICE_CHILDS() { };
            }

            return DEVICE_CHILDSjson;
        }
    }

    //json 结构体
    public struct GW_DEVICE_CHILDS
    {
        /// <summary>
        /// Target of Get_GwRefreshDevice's deserialization; the property names mirror the reply's
        /// JSON keys.
        /// </summary>
        public string gwID { get; set; }
        public List<Device_childs> device_childs { get; set; }

    }
}
