/*
 * Sends POST requests to a configurable server and turns device data strings into values the scene
 * can display. The static URL fields are built once from WL_URL plus fixed path constants. The
 * posting helpers all follow one pattern: build an HttpWebRequest, write a UTF-8 body, then read
 * the reply. Some of them first check the "status" response header and hand non-"0" values to the
 * inherited Error_status/Error_Status. Body replies are then stripped of escaping so embedded JSON
 * arrays parse as real arrays. getTypeName turns a device type code into a display label, and
 * getdata decodes a device's raw data string by type code and endpoint into a ReturnType.
 */
using System.IO;
using System.Net;
using System.Text;
using System;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using UnityEngine;
namespace ObnoLix
{
    /// <summary>
    /// 云代理类，用于网络访问API数据
    /// </summary>
    public class Valnerex_DATA: Valnerex_Error
    {
        /// <summary>
        /// Read once, when the type is initialised, from the VALNEREX_SERVER environment variable,
        /// with a fixed server used when it is unset. The value must end with '/', because the path
        /// constants below are appended with no separator.
        /// </summary>
        protected static readonly string WL_URL = Environment.GetEnvironmentVariable("VALNEREX_SERVER") ?? "http://203.0.113.10:8080/";

        /// <summary>
        /// Paths relative to WL_URL; they carry no leading slash so that plain concatenation forms
        /// a valid URL.
        /// </summary>
        protected const string APPV2_SERVLET_DESIGNAPP = "AppV3/servlet/DesignApp";
        protected const string APPV2_SERVLET_VERSION = "AppV3/servlet/Version";
        protected const string APPV2_SERVLET_DEVICES = "AppV3/servlet/Devices";
        protected const string RESOURCES_IMAGE = "resources/Image";
        protected const string RESOURCES_MODEL = "resources/Model";
        protected const string APPV2_SERVLET_PHOTO = "AppV3/servlet/Photo";

        /// <summary>
        /// No ready-made full URL is built for these two paths in this class; a user must prefix
        /// WL_URL itself.
        /// </summary>
        protected const string VALNEREX_SERVLET_EQUIP = "valnerex/servlet/equip";
        protected const string VALNEREX_SERVLET_RESPONSEDATASERVLET = "valnerex/servlet/ResponseDataServlet";
        
        /// <summary>
        /// Computed during static initialisation, so changing the environment variable after the
        /// class is first used does not change these URLs.
        /// </summary>
        protected static string MODEL_URL = WL_URL + RESOURCES_MODEL;
        protected static string IMAGE_URL = WL_URL + RESOURCES_IMAGE;
        protected static string ASD_URL = WL_URL + APPV2_SERVLET_DESIGNAPP;
        protected static string ASV_URL = WL_URL + APPV2_SERVLET_VERSION;
        protected static string ASS_URL = WL_URL + APPV2_SERVLET_DEVICES;
        protected static string ASP_URL = WL_URL + APPV2_SERVLET_PHOTO;

        /// <summary>
        /// Posts a JSON object with caller-supplied headers and returns either the inherited
        /// Error_status text for a non-"0" status header or the unescaped reply body.
        /// </summary>
        protected string JsonPost_cloudinit(JObject data, WebHeaderCollection Head, String url)
        {
            // JObject.ToString() gives indented JSON text, and that text is what the server
            // receives as UTF-8.
            byte[] bs = Encoding.UTF8.GetBytes(data.ToString());
            HttpWebRequest request1 = (HttpWebRequest)WebRequest.Create(url);
            request1.Method = "POST";
            // Replaces the whole header collection, so any command or token header the server
            // needs must already be in Head.
            request1.Headers = Head;
            request1.ContentType = "text/xml";
            // The length is fixed before the request stream is opened and matches the bytes
            // written next.
            request1.ContentLength = bs.Length;
            // Only 1000 ms: a slower server makes GetRequestStream or GetResponse throw a
            // WebException instead of returning an error string.
            request1.Timeout = 1000;
            Stream outstream = request1.GetRequestStream();
            outstream.Write(bs, 0, bs.Length);

            String str;
            using (HttpWebResponse response1 = (HttpWebResponse)request1.GetResponse())
            {
                StreamReader sr1 = new StreamReader(response1.GetResponseStream(), Encoding.UTF8);
                // A reply with no "status" header gives null, which is not "0", so it also takes
                // the error path.
                if (response1.Headers["status"] != "0")
                {
                    str = Error_status(response1.Headers["status"]);
                    return str;
                }

                str = sr1.ReadToEnd();
                // Every backslash is removed, including any inside string values, then quoted
                // arrays are unwrapped; e.g. {"list":"[{\"a\":1}]"} becomes {"list":[{"a":1}]}.
                str = str.Replace("\\", string.Empty);
                str = str.Replace("\"[{", "[{");
                str = str.Replace("}]\"", "}]");
            }
            return str;
        }
        /// <summary>
        /// Static form of the headed post that can be called without an instance; it logs the
        /// request and the reply and allows 20 s.
        /// </summary>
        protected static string JsonPost_Cloudinit(JObject data, WebHeaderCollection Head, String url)
        {
            Debug.Log("DLL:" +data);
            byte[] bs = Encoding.UTF8.GetBytes(data.ToString());
            HttpWebRequest request1 = (HttpWebRequest)WebRequest.Create(url);
            request1.Method = "POST";
            request1.Headers = Head;
            request1.ContentType = "text/xml";
            request1.ContentLength = bs.Length;
            request1.Timeout=20000;
            Stream outstream = request1.GetRequestStream();
            outstream.Write(bs, 0, bs.Length);

            string str;
            using (HttpWebResponse response1 = (HttpWebResponse)request1.GetResponse())
            {
                StreamReader sr1 = new StreamReader(response1.GetResponseStream(), Encoding.UTF8);
                if (response1.Headers["status"] != "0")
                {
                    // Uses the static Error_Status, because this method has no instance from which
                    // to call Error_status.
                    str = Error_Status(response1.Headers["status"]);
                    return str;
                }

                str = sr1.ReadToEnd();
                str = str.Replace("\\", string.Empty);
                str = str.Replace("\"[{", "[{");
                str = str.Replace("}]\"", "}]");
            }
            Debug.Log("RLL:" + str);
            return str;
        }
        /// <summary>
        /// Sends an empty body with only the "cmd: cloudinit" header and returns the cleaned body
        /// without checking the status header.
        /// </summary>
        protected string JsonPost_cloudinit(string url)
        {
            byte[] bs = Encoding.UTF8.GetBytes(string.Empty);
            HttpWebRequest request1 = (HttpWebRequest)WebRequest.Create(url);
            request1.Method = "POST";
            // Added to the request's own header collection rather than replacing it, unlike the
            // Head-taking overloads.
            request1.Headers["cmd"] = "cloudinit";
            request1.ContentType = "text/xml";
            request1.ContentLength = bs.Length;
            request1.Timeout=10000;
            Stream outstream = request1.GetRequestStream();
            outstream.Write(bs, 0, bs.Length);

            String str;
            using (HttpWebResponse response1 = (HttpWebResponse)request1.GetResponse())
            {
                StreamReader sr1 = new StreamReader(response1.GetResponseStream(), Encoding.UTF8);
                str = sr1.ReadToEnd();
                str = str.Replace("\\", string.Empty);
                str = str.Replace("\"[{", "[{");
                str = str.Replace("}]\"", "}]");
            }
            return str;
        }
        /// <summary>
        /// Sends a JSON body with TOKEN and "cmd: bindDevice" headers; like the cloudinit overload,
        /// any reply body is returned, whatever its status.
        /// </summary>
        protected string JsonPost_cloudinit(JObject data, string url, string TOKEN)
        {
            byte[] bs = Encoding.UTF8.GetBytes(data.ToString());
            HttpWebRequest request1 = (HttpWebRequest)WebRequest.Create(url);
            request1.Method = "POST";
            request1.Headers["TOKEN"] = TOKEN;
            request1.Headers["cmd"] = "bindDevice";
            request1.ContentType = "text/xml";
            request1.ContentLength = bs.Length;
            request1.Timeout = 10000;
            Stream outstream = request1.GetRequestStream();
            outstream.Write(bs, 0, bs.Length);

            String str;
            using (HttpWebResponse response1 = (HttpWebResponse)request1.GetResponse())
            {
                StreamReader sr1 = new StreamReader(response1.GetResponseStream(), Encoding.UTF8);
                str = sr1.ReadToEnd();
                str = str.Replace("\\", string.Empty);
                str = str.Replace("\"[{", "[{");
                str = str.Replace("}]\"", "}]");
            }
            return str;
        }
        /// <summary>
        /// Sends "cmd: test" and returns only the reply's status header (null if the header is
        /// absent); the body is never read.
        /// </summary>
        protected string JsonPost_cloudinit_test(string url)
        {
            byte[] bs = Encoding.UTF8.GetBytes(string.Empty);
            HttpWebRequest request1 = (HttpWebRequest)WebRequest.Create(url);
            request1.Method = "POST";
            request1.Headers["cmd"] = "test";
            request1.ContentType = "text/xml";
            request1.ContentLength = bs.Length;
            // The request stream is opened but nothing is written, which matches ContentLength 0;
            // no Timeout is set, so the HttpWebRequest default applies.
            Stream outstream = request1.GetRequestStream();
            String str;
            using (HttpWebResponse response1 = (HttpWebResponse)request1.GetResponse())
            {
                StreamReader sr1 = new StreamReader(response1.GetResponseStream(), Encoding.UTF8);
                str = response1.Headers["status"];
            }
            return str;
        }
        /// <summary>
        /// Posts raw bytes with caller-supplied headers; on a non-"0" status it returns the "debug"
        /// header value, which may be null, instead of the body.
        /// </summary>
        protected  static string MapPost_cloudinit(byte[] data, WebHeaderCollection Head, String url)
        {
            byte[] bs = data;
            HttpWebRequest request1 = (HttpWebRequest)WebRequest.Create(url);
            request1.Method = "POST";
            request1.Headers = Head;
            request1.ContentType = "text/xml";
            request1.ContentLength = bs.Length;
            request1.Timeout=10000;
            Stream outstream = request1.GetRequestStream();
            outstream.Write(bs, 0, bs.Length);

            String str;
            using (HttpWebResponse response1 = (HttpWebResponse)request1.GetResponse())
            {
                StreamReader sr1 = new StreamReader(response1.GetResponseStream(), Encoding.UTF8);
                if (response1.Headers["status"] != "0")
                {
                    str = response1.Headers["debug"];
                }
                else
                {
                    // Returned as read, with none of the unescaping the JSON posts apply.
                    str = sr1.ReadToEnd();
                }
            }
            return str;
        }
        /// <summary>
        /// Returns the lowercase hex MD5 of the UTF-8 bytes of str; e.g. "abc" gives
        /// 900150983cd24fb0d6963f7d28e17f72.
        /// </summary>
        protected string UserMd5(string str)
        {
            string pwd = string.Empty;
            MD5 md5 = MD5.Create();//实例化一个md5对像
            // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
            byte[] s = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(str));
            // Each of the 16 hash bytes becomes exactly two characters, so the result is always 32
            // characters long.
            for (int i = 0; i < s.Length; i++)
            {
                // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
                pwd = pwd + s[i].ToString("x2");
            }
            return pwd;
        }
        /// <summary>
        /// Maps a device type code to a display label.
        /// </summary>
        public String getTypeName(String id)
        {
            String type = "网关";

            // Matching is exact and case-sensitive, so "A0" and "a0" give different labels, and
            // "1702"/"1703" are separate sub-codes under "17".
            switch (id)
            {
                case "01":type = "声光报警器";
                    break;
                case "02": type = "红外感应器";
                    break;
                case "03": type = "门窗磁感应器";
                    break;
                case "04": type = "紧急按钮";
                    break;
                case "05": type = "电子栅栏";
                    break;
                case "06": type = "漏水感应器";
                    break;
                case "07": type = "烟雾感应器";
                    break;
                case "08": type = "氨气感应器";
                    break;
                case "09": type = "可燃气感应器";
                    break;
                case "10": type = "可燃气阀门";
                    break;
                case "11": type = "照明开关";
                    break;
                case "12": type = "调光开关";
                    break;
                case "13": type = "二路调光开关";
                    break;
                // "/" is returned for codes that are listed but have no label of their own.
                case "14": type = "/";
                    break;
                case "15": type = "移动计量插座";
                    break;
                case "16": type = "移动插座";
                    break;
                case "17": type = "温湿度检测器";
                    break;
                case "1702": type = "温度";
                    break;
                case "1703": type = "湿度";
                    break;
                case "18": type = "二氧化碳监测器";
                    break;
                case "19": type = "光照监测器";
                    break;
                case "20": type = "VOC检测器";
                    break;
                case "21": type = "/";
                    break;
                case "22": type = "红外转发器";
                    break;
                case "23": type = "/";
                    break;
                case "24": type = "万能红外转发器";
                    break;
                case "25": type = "机械手";
                    break;
                case "26": type = "自动门";
                    break;
                case "27": type = "道闸";
                    break;
                case "28": type = "水阀";
                    break;
                case "29": type = "平板音响";
                    break;
                case "30": type = "/";
                    break;
                case "31": type = "中继器";
                    break;
                case "32": type = "二键场景开关";
                    break;
                case "33": type = "三键场景开关";
                    break;
                case "34": type = "四键场景开关";
                    break;
                case "35": type = "密码键盘";
                    break;
                case "36": type = "六键场景开关";
                    break;
                case "37": type = "六键场景开关--02型";
                    break;
                case "38": type = "小型遥控器";
                    break;
                case "39": type = "/";
                    break;
                case "40": type = "红外感应器--移动侦测/光强";
                    break;
                case "41": type = "水流检测器("; 
                    break;
                case "42": type = "空气质量";
                    break;
                case "43": type = "烟雾感应器";
                    break;
                case "44": type = "粉尘监测器（PM2.5）";
                    break;
                case "45": type = "人体健康秤";
                    break;
                case "46": type = "车位探测器";
                    break;
                case "47": type = "红外人流量计数器";
                    break;
                case "48": type = "电子血压计";
                    break;
                case "49": type = "/";
                    break;
                case "50": type = "墙面插座";
                    break;
                case "51": type = "二路墙面插座";
                    break;
                case "52": type = "一路绑定开关";
                    break;
                case "53": type = "三路墙面插座";
                    break;
                case "54": type = "二路绑定开关";
                    break;
                case "55": type = "三路绑定开关";
                    break;
                case "56": type = "四路绑定开关";
                    break;
                case "57": type = "一路控制器";
                    break;
                case "58": type = "二路控制器";
                    break;
                case "59": type = "三路控制器";
                    break;
                case "60": type = "四路控制器";
                    break;
                case "61": type = "一路照明开关";
                    break;
                case "62": type = "二路照明开关";
                    break;
                case "63": type = "三路照明开关";
                    break;
                case "64": type = "四路照明开关";
                    break;
                case "65": type = "窗帘控制器";
                    break;
                case "66": type = "百叶窗";
                    break;
                case "67": type = "普通门锁";
                    break;
                case "68": type = "纽扣门锁";
                    break;
                case "69": type = "指纹门锁";
                    break;
                case "70": type = "密码门锁";
                    break;
                case "71": type = "太阳能系统";
                    break;
                case "72": type = "一路计量开关";
                    break;
                case "73": type = "二路计量开关";
                    break;
                case "74": type = "三路计量开关";
                    break;
                case "75": type = "一代云摄像机";
                    break;
                case "76": type = "/";
                    break;
                case "77": type = "移动计量插座";
                    break;
                case "78": type = "温度控制器";
                    break;
                case "79": type = "/";
                    break;
                case "80": type = "一路可调窗帘";
                    break;
                case "81": type = "二路可调窗帘";
                    break;
                case "82": type = "/";
                    break;
                case "83": type = "/";
                    break;
                case "84": type = "/";
                    break;
                case "85": type = "/";
                    break;
                case "86": type = "/";
                    break;
                case "87": type = "/";
                    break;
                case "88": type = "/";
                    break;
                case "89": type = "/";
                    break;
                case "90": type = "LED炫彩灯";
                    break;
                case "91": type = "无线智能调色温调光LED灯";
                    break;
                case "92": type = "调光LED灯";
                    break;
                case "93": type = "调色调光模组";
                    break;
                case "94": type = "/";
                    break;
                case "95": type = "/";
                    break;
                case "96": type = "/";
                    break;
                case "97": type = "/";
                    break;
                case "98": type = "/";
                    break;
                case "99": type = "/";
                    break;
                case "A0": type = "空气质量";
                    break;
                case "A1": type = "四路输入转换器";
                    break;
                case "A2": type = "二路输出转换器";
                    break;
                case "A3": type = "/";
                    break;
                case "A4": type = "玻璃破碎感应器";
                    break;
                case "A5": type = "门铃按钮";
                    break;
                case "A6": type = "门铃声光器";
                    break;
                case "B0": type = "IPAD防盗器";
                    break;
                case "B9": type = "1路有线无线翻译器";
                    break;
                case "C0": type = "多功能人体运动感应器";
                    break;
                case "D4": type = "噪音检测器（梦想之花虚拟设备）";
                    break;
                case "D5": type = "粉尘检测器（梦想之花虚拟设备）";
                    break;
                case "D6": type = "VOC检测器（梦想之花虚拟设备）";
                    break;
                case "D7": type = "炫彩灯（梦想之花虚拟设备）";
                    break;
                case "D8": type = "Mini网关（Mini网关虚拟设备）";
                    break;
                case "D9": type = "电台（梦想之花和炫彩灯虚拟设备）";
                    break;
                case "DA": type = "音乐播放器（吸顶灯虚拟设备）";
                    break;
                case "E2": type = "电压力煲";
                    break;
                case "E4": type = "无线音乐盒";
                    break;
                case "a0": type = "大金中央空调";
                    break;
                case "a1": type = "幕帘探测器";
                    break;
                case "b0": type = "车辆检测器";
                    break;
                case "f0": type = "一键开关";
                    break;
                case "f1": type = "二键开关";
                    break;
                // Any unlisted code, including null or an empty string, gets the same label as the
                // initial value.
                default: type = "网关";
                    break;
            }
            return type;
        }


        /// <summary>
        /// Decodes one device reading: type picks the format, ep picks the endpoint on
        /// multi-channel devices, and color is the fallback colour.
        /// </summary>
        public ReturnType getdata(string type,string data,string ep,Color color)//用于获取数值
        {
            ReturnType ret = new ReturnType();
            // Every path starts from this colour, so types that never set R_color, and unknown
            // types, return the caller's colour unchanged.
            ret.R_color = color;
            switch (type)
            {
                // Type "01" returns the defaults untouched.
                case "01":break;
                case "02":
                   // Only "0" and "1" are handled; any other value leaves the defaults, with no
                   // status text.
                   if (data == "0")
                    { ret.R_bool = false; ret.R_value =0; ret.R_string = "预警中"; }
                   else if (data == "1")
                    { ret.R_bool = true; ret.R_value = 1;  ret.R_string = "有人入侵！！"; }
                    break;
                case "12":
                    if (data == "0") { ret.R_bool = false; ret.R_value = 0f; }
                    else {
                        // The value is a percentage scaled to 0–1, e.g. "55" gives 0.55; a
                        // non-numeric string throws FormatException.
                        ret.R_bool = true; ret.R_value = (int.Parse(data))/100f;
                        // An on dimmer always reports this fixed pale-yellow colour in place of
                        // the caller's.
                        ret.R_color = new Color(1, 1, 0.8f, 1);
                    }
                    break;
                case "15":
                     // The fifth character is the on/off flag; a string shorter than five
                     // characters throws IndexOutOfRangeException.
                     if (data[4] == '0') { ret.R_bool = false; ret.R_value = 0; }
                     else {
                         ret.R_bool = true; ret.R_value = 1;
                         // At least 34 characters are needed, because the last field,
                         // Substring(26, 8), ends at index 33.
                         if(data.Length>33)
                         {
                             // Fixed hex fields: 8–11 current, 12–15 voltage, 16–19 frequency,
                             // 20–25 power, 26–33 energy.
                             string str1 = data.Substring(8, 4);
                             string str2 = data.Substring(12, 4);
                             string str3 = data.Substring(16, 4);
                             string str4 = data.Substring(20, 6);
                             string str5 = data.Substring(26, 8);
                             str1 = (Convert.ToInt32(str1, 16) * 0.001f).ToString() + "A";
                             // E.g. "08DC" = 2268, times 0.1, gives "226.8V"; bad hex in any field
                             // throws FormatException.
                             str2 = (Convert.ToInt32(str2, 16) * 0.1f).ToString() + "V";
                             str3 = (Convert.ToInt32(str3, 16) * 0.1f).ToString() + "HZ";
                             str4 = (Convert.ToInt32(str4, 16) * 0.1f).ToString() + "W";
                             str5 = (Convert.ToInt32(str5, 16) * 0.001f).ToString() + "KW.h";
                             // The same five unit-suffixed strings are stored under named keys, so
                             // consumers can read a single field without splitting R_string.
                             JObject json = new JObject();
                             json["Electriccurrent"] = str1;
                             json["Voltage"] = str2;
                             json["frequency"] = str3;
                             json["power"] = str4;
                             json["Electricity"] = str5;

                             // Fields joined with '_' in the order current, voltage, frequency,
                             // power, energy.
                             ret.R_string = str1 + "_" + str2 + "_" + str3 + "_" + str4 + "_" + str5;
                             ret.jos = json;
                         }
                    }
                    break;
                
                case "16":
                     if (data == "0") {ret.R_bool = false; ret.R_value = 0;}
                     else {ret.R_bool = true; ret.R_value = 1;}
                    break;
                case "17":
                     // Splits "temperature,humidity": e.g. "25,60" builds "25℃" (R_wendu, i = 3),
                     // then "25℃60%", and the Substring from i gives R_sidu "60%".
                     string str = string.Empty;
                     int i=0;
                     foreach (char c in data)
                     {
                         if (c == ',')
                         {
                             str += "℃";
                             ret.R_wendu = str;
                             // With several commas, each one updates R_wendu and i, so R_sidu only
                             // holds the text after the last comma; with none, R_wendu stays unset
                             // and R_sidu is the whole string plus "%".
                             i = str.Length;
                         }
                         else
                         {
                             str += c;
                         }
                     }
                     data = str += "%";
                     ret.R_sidu = data.Substring(i);
                    break;
                // Types "19" and "45" only append a unit to the raw value.
                case "19":ret.R_string = data +"LUX";
                    break;
                case "45":ret.R_string = data + " KG";
                    break;
                case "48":
                    // Only records whose second character is '6' are decoded, and they need at
                    // least 14 characters: 2–3, 4–7 (SYS), 8–9 (DIA), 10–11 (PR), 12–13 (average),
                    // all hex.
                    if (data[1] == '6')
                    {
                        string str1 = data.Substring(2, 2);
                        string str2 = data.Substring(4, 4);
                        string str3 = data.Substring(8, 2);
                        string str4 = data.Substring(10, 2);
                        string str5 = data.Substring(12, 2);
                        str1 = "用户：" + Convert.ToInt32(str1, 16);
                        str2 = "SYS："+Convert.ToInt32(str2, 16);
                        str3 = "DIA：" + Convert.ToInt32(str3, 16);
                        str4 = "PR：" + Convert.ToInt32(str4, 16);
                        str5 = "平均值：" + Convert.ToInt32(str5, 16);
                        // E.g. SYS "0078" displays as "SYS：120"; the four labelled values are
                        // joined on separate lines.
                        ret.R_string =str2 +"\n"+ str3 + "\n" + str4 + "\n" + str5;
                        JObject json = new JObject();
                        
                        // The JSON holds the labelled display strings, not bare numbers.
                        json["bp_high"] = str2;
                        json["bp_low"] = str3;
                        json["PulseRate"] = str4;
                        json["average"] = str5;

                        ret.jos = json;
                    }
                    break;
                case "50":
                    // Each outlet channel is an endpoint; an ep other than "14" or "15" leaves the
                    // defaults.
                    if (ep == "14")
                    {
                        if (data == "0") { ret.R_bool = false; ret.R_value = 0; }
                        else if (data == "1") { ret.R_bool = true; ret.R_value = 1; }
                    }
                    else if (ep == "15")
                    {
                        if (data == "0") { ret.R_bool = false; ret.R_value = 0; }
                        else if (data == "1") { ret.R_bool = true; ret.R_value = 1; }
                    }
                    break;
                case "61":
                    // This single-channel switch ignores ep.
                    if (data == "0") { ret.R_bool = false; ret.R_value = 0; }
                    else if (data == "1") { ret.R_bool = true; ret.R_value = 1; }
                    break;
                case "62":
                    if (ep == "14")
                    {
                        if (data == "0") { ret.R_bool = false; ret.R_value = 0; }
                        else if (data == "1") { ret.R_bool = true; ret.R_value = 1; }
                    }
                    else if (ep == "15")
                    {
                        if (data == "0") { ret.R_bool = false; ret.R_value = 0; }
                        else if (data == "1") { ret.R_bool = true; ret.R_value = 1; }
                    }
                    break;
                case "63":
                    // The three-channel switch also accepts endpoint "16".
                    if (ep == "14")
                    {
                        if (data == "0") { ret.R_bool = false; ret.R_value = 0; }
                        else if (data == "1") { ret.R_bool = true; ret.R_value = 1; }
                    }
                    else if (ep == "15")
                    {
                        if (data == "0") { ret.R_bool = false; ret.R_value = 0; }
                        else if (data == "1") { ret.R_bool = true; ret.R_value = 1; }
                    }
                    else if (ep == "16")
                    {
                        if (data == "0") { ret.R_bool = false; ret.R_value = 0; }
                        else if (data == "1") { ret.R_bool = true; ret.R_value = 1; }
                    }
                    break;
                case "77":
                    // Only records with '9' as the second character are read; data[3] is the
                    // on/off flag.
                    if (data[1] == '9')
                    {
                        if (data[3] == '0') 
                        { ret.R_bool = false; ret.R_value = 0;        }
                        else
                        {
                            ret.R_bool = true;
                            // Chars 4–7 are power and 8–13 are energy, as hex shown unscaled; e.g.
                            // "001E" and "000064" give R_string "30_100".
                            string k2 = data[4] + string.Empty + data[5] + string.Empty + data[6] + string.Empty + data[7];
                            string k4 = (data[8] + string.Empty + data[9] + string.Empty + data[10] + string.Empty + data[11] + string.Empty + data[12] + string.Empty + data[13]);
                            k2 = Convert.ToInt32(k2, 16).ToString();
                            k4 = Convert.ToInt32(k4, 16).ToString();
                            ret.R_string = k2 + "_" + k4;
                            ret.R_value = 1;
                            JObject json = new JObject();
                            json["power"] = k2;
                            json["Electricity"] = k4;
                            ret.jos = json;
                        }
                    }
                    break;
                case "90":
                                        // The second character selects the record kind; it is one
                                        // character, so at most one of these branches runs.
                                        if (data[1] == '1')
                    {
                        // RGB hex pairs are scaled to 0–1, e.g. "FF8000" gives (1, 0.502, 0).
                        string strr = data[2] + string.Empty + data[3];
                        string strg = data[4] + string.Empty + data[5];
                        string strb = data[6] + string.Empty + data[7];
                        float r = Convert.ToInt32(strr, 16) / 255f;
                        float g = Convert.ToInt32(strg, 16) / 255f;
                        float b = Convert.ToInt32(strb, 16) / 255f;
                        ret.R_bool = true;
                        ret.R_value = 1;
                        ret.R_color = new Color(r, g, b, 1);
                    }
                    if (data[1] == '2')
                    {
                        // A brightness record keeps the caller's colour and sets only the 0–1
                        // level from chars 2–3.
                        ret.R_color = color;
                        ret.R_bool = true;
                        string strr = data[2] + string.Empty + data[3];
                        ret.R_bool = true;
                        ret.R_value = Convert.ToInt32(strr, 16) / 255f;
                    }
                    if (data[1] == '4')
                    {
                        ret.R_bool = true;
                        // Kind '4' reports a fixed warm colour with the brightness taken from
                        // chars 2–3.
                        ret.R_color = new Color(1, 0.785f, 0.4f, 1);
                        string strr = data[2] + string.Empty + data[3];
                        ret.R_value = Convert.ToInt32(strr, 16) / 255f;
                    }
                    // On/off record: R_string is set to "1" when off and "9" when on.
                    if (data[1].ToString()=="9")
                    {
                        if (data[3] == '0')
                        { ret.R_bool = false; ret.R_string = "1"; ret.R_value = 0; }
                        else 
                        { ret.R_bool = true; ret.R_string = "9"; ret.R_value = 1; }
                    }
                    break;
                case "91":
                    if (data[1] == '3')
                    {
                        ret.R_bool = true;
                        string strr = data.Substring(2, 4);
                        string strg = data.Substring(6, 2);
                        Debug.Log(Convert.ToInt32(strr, 16));
                        float r = Convert.ToInt32(strr, 16) / 255f;
                        // Color.Lerp clamps t to 0–1, so any value of 255 or more gives the full
                        // warm colour.
                        ret.R_color = Color.Lerp(Color.white, new Color(1, 0.785f, 0.4f, 1), r);
                        ret.R_value = Convert.ToInt32(strg, 16) / 255f;
                    }
                    break;
            }
            // Types with no case, and records whose flag character matches no branch, return the
            // defaults set above.
            return ret;

        }
    }
}
