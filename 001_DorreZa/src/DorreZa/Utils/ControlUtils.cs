/*
 * Translates between device type codes and the strings devices report or accept. It can pick the
 * control view for a type, decode a reported endpoint string into a ResolveEpData holding a flag,
 * a number, text, a colour and JSON, and build the on and off command strings. Control_UI1View
 * uses the decoder and the two command builders in one round: GetEpData drives the shown state, a
 * button sends GetButtonOnEpdata or GetButtonOffEpdata through DeviceControl, and success decodes
 * again. Every method is static and keeps no state between calls. Type codes are matched as exact
 * strings, so "1" and "01" are different types.
 */
using System;
using UnityEngine;
using Newtonsoft.Json.Linq;
using DorreZa.Net;
using DorreZa.Character;
using DorreZa.Message;
using DorreZa.Core;
using DorreZa.Core.View;

namespace DorreZa.Utils
{
   public class ControlUtils:MonoBehaviour
    {
        #region 获取各种类型接口
        /// <summary>
        /// Returns the singleton view for a device type. "65" has no body of its own and falls
        /// through to the view for "80" and "81". Any type not listed, including null, gets
        /// Control_UI1View.
        /// </summary>
        public static IView GetDeviceIView(string type)
        {
            switch (type)
            {    
                //窗帘 
                case "12"://90A  双连  414mm*81mm*32mm 72 
                case "13"://90B  三连  414mm*115mm*32mm 72
                case "14"://90C  四连  414mm*150mm*32mm 
                    return Singleton<Control_UI2View>.Instance;
                //触摸开关Ⅲ
                case "90":
                    return Singleton<Control_UI3View>.Instance;
                case "91":
                    return Singleton<Control_UI4View>.Instance;
                //锁类型，智能门锁101A，102A，102B，大门门禁
                case "69"://382
                case "70"://
                    return Singleton<Control_UI5View>.Instance;
                //可控燃气锁，煤气
                case "65"://平面
                //嵌套开关
                case "80":
                case "81":
                    return Singleton<Control_UI6View>.Instance;

                default:
                    return   Singleton<Control_UI1View>.Instance;
                   
            }
           
        }

        #endregion

        /// <summary>
        ///开关控制器 特殊处理，因为原来协议上报数据规实际有出入，修改的
        /// </summary>
        public static ResolveEpData GetEpData(string type, string data,string ep)
        {
            // A fresh result per call; a field that the matched case does not set keeps the value
            // ResolveEpData starts with.
            ResolveEpData epData = new ResolveEpData();
            // new Color() has all four channels at 0, so only the cases that build a colour change
            // it.
            epData._color = new Color();
            // Several cases index data directly at fixed positions, so a string shorter than the
            // highest index a case reads throws IndexOutOfRangeException or
            // ArgumentOutOfRangeException.
            switch (type)
            {
                //单联开关 双联开关 三联开关 ,86灯光开关
                case "01":
                    // Type "01" decodes nothing, so it gets only the fresh result with its zeroed
                    // colour.
                    break;
                //86电表
                case "02":
                    // Only the exact strings "0" and "1" are recognised; anything else leaves
                    // flag, number and text unset.
                    if (data == "0")
                    {
                        epData._bool = false;
                        epData._value = 0;
                        epData._string = "预警中";
                    }else if (data == "1")
                    {
                        epData._bool = true;
                        epData._value = 1;
                        epData._string = "有人入侵！！";
                    }
                    break;
                //86窗帘开关
                case "12":
                    // An empty string counts as "0". Any other value must be a whole number and is
                    // divided by 100, so "50" gives _value 0.5 and "100" gives 1; a non-numeric
                    // string makes int.Parse throw FormatException.
                    if (data == "0" || data == string.Empty)
                    {
                        epData._bool = false;
                        epData._value = 0;
                    }
                    else
                    {
                        epData._bool = true;
                        epData._value = (int.Parse(data) / 100f);
                    }

                    break;
                //单路插座 无线 
                case "15":
                    // The fifth character is the on/off mark; any character other than '0' counts
                    // as on.
                    if (data[4] == '0')
                    {
                        epData._bool = false;
                        epData._value = 0;
                    }
                    else
                    {
                        epData._bool = true;
                        epData._value = 1;

                        // Meter fields are decoded only for strings longer than 30 characters. The
                        // last field reads up to index 33, so all five reads need at least 34
                        // characters.
                        if (data.Length > 30)
                        {

                            // Fixed-width hex fields: four characters each at 8, 12 and 16, six at
                            // 20 and eight at 26.
                            string s1 = data.Substring(8, 4);
                            string s2 = data.Substring(12, 4);
                            string s3 = data.Substring(16, 4);
                            string s4 = data.Substring(20, 6);
                            string s78 = data.Substring(26, 8);

                            // Each field is hex scaled into its unit. Example: s1 "03E8" is 1000,
                            // and times 0.001 it gives "1A"; s2 "08FC" is 2300, and times 0.1 it
                            // gives "230V".
                            s1 =(Convert.ToInt32(s1, 16)*0.001f).ToString()+"A";
                            s2 = (Convert.ToInt32(s2, 16) * 0.1f).ToString() + "V";
                            s3 = (Convert.ToInt32(s3, 16) * 0.1f).ToString() + "HZ";
                            s4 = (Convert.ToInt32(s4, 16) * 0.1f).ToString() + "W";
                            s78 = (Convert.ToInt32(s78, 16) * 0.001f).ToString() + "KW.h";
                            

                            // The same five strings, units included, go into jos under fixed keys
                            // and into _string joined by underscores.
                            JObject jo = new JObject();
                            jo["Electriccurrent"] = s1;
                            jo["Voltage"] = s2;
                            jo["frequency"] = s3;
                            jo["power"] = s4;
                            jo["Electricity"] = s78;

                            epData._string = s1 + "_" + s2 + "_" + s3 + "_" + s4 + "_" + s78;
                            epData.jos = jo;

                        }
                             
                        
                    }


                    break;
                //照明开关: it reports the "0"/"1" it is sent (GetButtonOnEpdata/GetButtonOffEpdata); with no case its state
                //always read as off.
                case "11":
                //揭示单元
                case "16":
                    // Anything other than exactly "0", including an empty string, counts as on.
                    if (data == "0")
                    {
                        epData._bool = false;
                        epData._value = 0;
                    }
                    else
                    {
                        epData._bool = true;
                        epData._value = 1;
                    }
                    break;
                //86_温湿度  
                case "17":
                    string WD = string.Empty;
                    char ch;
                    int wdLength = 0;
                    // Everything before the comma becomes the temperature with ℃ appended. wdLength
                    // records its length so the humidity can be cut off after it. Example: "25,60"
                    // gives "25℃" and "60%".
                    for (int i = 0; i < data.Length; i++)
                    {
                        ch = data[i];
                        if (ch == ',')
                        {
                            // With more than one comma, each comma adds ℃ again and moves
                            // wdLength, so the humidity becomes what follows the last comma:
                            // "25,60,70" gives "70%".
                            WD += "℃";
                            epData._wendu = WD;
                            wdLength = WD.Length;
                            continue;
                        }
                        WD += ch;
                    }

                    data = WD + "%";
                    // With no comma, wdLength stays 0 and _wendu is never set, so the whole string
                    // plus "%" becomes the humidity.
                    epData._shidu = data.Substring(wdLength);
                    break;

                //调光灯
                case "26":
                case "27":
                    break;
                //恒温器
                case "28":
                    break;
                //风淋室
                case "29":
                    break;
                //86光照传感器
                case "19":
                    // The reading is passed through as text with the unit appended; flag and
                    // number stay unset.
                    epData._string = data+"LUX";
                    break;
              

                //86压力传感器
                case "45":
                    epData._string = data + " KG";
                    break;


                //86血压仪
                case "48":
                    // Only strings whose second character is '6' are decoded; any other string
                    // leaves the result unset.
                    if (data[1] == '6')
                    {
                        string user = data.Substring(2, 2);//不要了
                        // Hex fields at fixed offsets, each two characters long except the
                        // four-character sys at index 4. Example: sys "0078" is 120, giving
                        // "SYS：120"; at least 14 characters are needed.
                        string sys = data.Substring(4, 4);
                        string dia = data.Substring(8, 2);
                        string pr = data.Substring(10, 2);
                        string avg = data.Substring(12, 2);//因为是单字节所以不要转换

                        user = "用户：" + Convert.ToInt32(user, 16);
                        sys = "SYS：" + Convert.ToInt32(sys, 16);
                        dia = "DIA：" + Convert.ToInt32(dia, 16);
                        pr = "PR：" + Convert.ToInt32(pr, 16);
                        avg = "平均值：" + Convert.ToInt32(avg, 16);
                        // _string stacks the four labelled values on separate lines, and jos
                        // stores the same labelled strings, not bare numbers.
                        epData._string = sys + "\n" + dia + "\n" + pr + "\n" + avg;
                        JObject jo = new JObject();
                        jo["bp_high"] = sys;
                        jo["bp_low"] = dia;
                        jo["PulseRate"] = pr;
                        jo["average"] = avg;
                        epData.jos = jo;
                    }
                    break;

                //紧急按钮
                case "50":
                    // Only endpoints "14" and "15" are read, each accepting exactly "0" or "1";
                    // any other endpoint or value leaves the result unset.
                    if (ep == "14")
                    {
                        if (data == "0")
                        {
                            epData._bool = false;
                            epData._value = 0;
                        }
                        else if (data == "1")
                        {
                            epData._bool = true;
                            epData._value = 1;
                        }

                    }
                    else if (ep == "15")
                    {
                        if (data == "0")
                        {
                            epData._bool = false;
                            epData._value = 0;
                        }
                        else if (data == "1")
                        {
                            epData._bool = true;
                            epData._value = 1;
                        }
                    }
                     break;
                //三抬燃气泄漏
                //86单线路 
                case "61":
                    // Exactly "0" or "1"; any other value leaves the flag and number unset.
                    if(data == "0")
                    {
                        epData._bool = false;
                        epData._value = 0;
                    }
                    else if(data == "1")
                    {
                        epData._bool = true;
                        epData._value = 1;
                    }
                        break;
                //86温度传感器 
                case "62":
                    // Same endpoint rule as "50": only "14" and "15", each with exactly "0" or
                    // "1".
                    if (ep == "14")
                    {
                        if (data == "0")
                        {
                            epData._bool = false;
                            epData._value = 0;
                        }
                        else if (data == "1")
                        {
                            epData._bool = true;
                            epData._value = 1;
                        }

                    }
                    else if (ep == "15")
                    {
                        if (data == "0")
                        {
                            epData._bool = false;
                            epData._value = 0;
                        }
                        else if (data == "1")
                        {
                            epData._bool = true;
                            epData._value = 1;
                        }
                    }
                    
                    break;

                //86燃气泄漏 
                case "63":
                    // Like "50", but endpoint "16" is read as well.
                    if (ep == "14")
                    {
                        if (data == "0")
                        {
                            epData._bool = false;
                            epData._value = 0;
                        }
                        else if (data == "1")
                        {
                            epData._bool = true;
                            epData._value = 1;
                        }

                    }
                    else if (ep == "15")
                    {
                        if (data == "0")
                        {
                            epData._bool = false;
                            epData._value = 0;
                        }
                        else if (data == "1")
                        {
                            epData._bool = true;
                            epData._value = 1;
                        }
                    }
                    else if (ep == "16")
                    {
                        if (data == "0")
                        {
                            epData._bool = false;
                            epData._value = 0;
                        }
                        else if (data == "1")
                        {
                            epData._bool = true;
                            epData._value = 1;
                        }
                    }
                    break;

                //可控燃气锁，煤气,备用
                case "65":
                    break;
                //智能门锁101A，102A，102B，大门门禁
                case "69":
                case "70"://382
                    // The flag starts true, and only "1" and "144" clear it, so every other code,
                    // known or not, reports true.
                    epData._bool = true;
                    // This check stands apart from the chain below, so "00" also runs through that
                    // chain: it matches no literal, int.Parse gives 0, no range holds, and this
                    // label stays.
                    if (data == "00")
                    {
                        epData._string = "上锁";
                    }
                    // Literal codes are compared as exact strings first. Remaining values are
                    // parsed as integers and tested against 33–52, 65–84 and 97–136, so "40" takes
                    // the 33–52 label. A value that is not an integer and matches no literal makes
                    // int.Parse throw FormatException.
                    if (data == "1")
                    {
                        epData._string = "解锁";
                        epData._bool = false;
                    }
                    else if (data == "2")
                        epData._string = "上锁";
                    else if (data == "10")
                        epData._string = "上保险";
                    else if (data == "11")
                        epData._string = "解除保险";
                    else if (data == "19")
                        epData._string = "解除反锁";
                    else if (data == "20")
                        epData._string = "反锁";
                    else if (data == "23")
                        epData._string = "入侵报警";
                    else if (data == "24")
                        epData._string = "报警解除";
                    else if (data == "25")
                        epData._string = "强制上锁";
                    else if (data == "28")
                        epData._string = "欠压报警";
                    else if (data == "29")
                        epData._string = "破坏报警";
                    else if (data == "30")
                        epData._string = "密码开锁";
                    else if (data == "31")
                        epData._string = "密码连续出错";
                    else if (int.Parse(data) >= 33 && int.Parse(data) <= 52)
                        epData._string = "纽扣开锁";
                    else if (int.Parse(data) >= 65 && int.Parse(data) <= 84)
                        epData._string = "指纹开锁";
                    else if (int.Parse(data) >= 97 && int.Parse(data) <= 136)
                        epData._string = "射频卡开锁";
                    else if ("138" == data)
                        epData._string = "钥匙开锁";
                    else if (data == "144")
                    {
                        // "144" is the second code that clears the flag.
                        epData._string = "密码验证成功";
                        epData._bool = false;
                    }
                    else if (data == "145")
                        epData._string = "密码验证失败";

                    break;
                //二路插座  230V 三路插座   230V  
                case "77":
                    // Decoded only when the second character is '9'. data[3] is the on/off mark,
                    // and an on state reads four hex characters at index 4 and six at index 8, so
                    // it needs at least 14 characters.
                    if (data[1] == '9')
                    {
                        if (data[3] == '0')
                        {
                            epData._bool = false;
                            epData._value = 0;
                        }
                        else
                        {
                            epData._bool = true;
                            string s1 = data[4] + "" + data[5] + "" + data[6] + "" + data[7];
                            string s2 = data[8] + "" + data[9] + "" + data[10] + "" + data[11] + "" + data[12] + "" + data[13];
                            // s1 and s2 are converted from hex to decimal strings for both _string
                            // and jos. Example: "0010" gives 16.
                            s1 = (Convert.ToInt32(s1, 16)).ToString();
                            s2 = (Convert.ToInt32(s2, 16)).ToString();
                            epData._string = s1 +"_"+ s2;
                            epData._value = 1;

                            // jos keeps the decimal strings without units, and _string joins them
                            // with an underscore; "0010" and "00012C" give "16_300".
                            JObject jo = new JObject();
                            jo["power"] = s1;
                            jo["Electricity"] = s2;
                           
                            epData.jos = jo;
                        }

                    }
                    break;
                //嵌套开关规范 01路触摸 (添加 二路触摸两种) 
                case "80":
                    // A leading '0' followed by '0' or '1' selects decoding. Characters 2–3 are a
                    // hex level stored as a decimal string, and a level above 0 means on. Example:
                    // "0105" gives "5" and true, and "0100" gives "0" and false. Any other prefix
                    // gives false and leaves _string unset.
                    if (data[0] == '0')
                    {
                        if (data[1] == '0'|| data[1] == '1')
                        {
                            epData._string = Convert.ToInt32(data.Substring(2, 2), 16).ToString();
                            if (int.Parse(epData._string) > 0)
                            {
                                epData._bool = true;
                            }
                            else
                            {
                                epData._bool = false;
                            }
                        }else
                        {
                            //异常的数据
                            epData._bool = false;
                        }
                    }
                    else
                    {
                        epData._bool = false;
                    }
                    break;
                //嵌套开关规范 02路触摸
                case "81":
                    // Decoded exactly as for "80".
                    if (data[0] == '0')
                    {
                        if (data[1] == '0' || data[1] == '1')
                        {
                            epData._string = Convert.ToInt32(data.Substring(2, 2), 16).ToString();
                            if (int.Parse(epData._string) > 0)
                            {
                                epData._bool = true;
                            }
                            else
                            {
                                epData._bool = false;
                            }
                        }else
                        {
                            epData._bool = false;
                        }
                       
                    }
                    else
                    {
                        epData._bool = false;
                    }
                    break;


                //触摸开关Ⅲ
                case "90":
                    //单控状态的数据
                    if (data[1] == '1')
                    {
                        // Mode '1': characters 2–9 are four hex bytes for red, green, blue and
                        // alpha, each divided by 255. Example: "FF8000FF" gives about (1, 0.502,
                        // 0, 1).
                        string s1 = data[2] + "" + data[3];
                        string s2 =  data[4] + "" + data[5];
                        string s3 =  data[6] + "" + data[7];
                        string s4 =  data[8] + "" + data[9];
                        float color_r = Convert.ToInt32(s1, 16)*1.0f/255;
                        float color_g = Convert.ToInt32(s2, 16)*1.0f /255;
                        float color_b = Convert.ToInt32(s3, 16)*1.0f /255;
                        float color_a = Convert.ToInt32(s4, 16)*1.0f /255;
                        epData._bool = true;
                        epData._value = 1;
                        epData._string = "1";
                        epData._color = new Color(color_r, color_g, color_b, color_a);
                    }
                        //调光控制的数据
                    else if (data[1] =='2')
                    {
                        // Mode '2': characters 2–3 are a hex level, where "00" means off. The
                        // level over 255 becomes _value, so "80" gives about 0.502.
                        if (data[2] == '0' && data[3] == '0')
                        {
                            epData._bool = false;
                        }
                        else
                        {
                            epData._bool = true;
                        }
                        epData._color = new Color();
                        // In this case _string holds the mode digit rather than a reading: "1",
                        // "2", "4" or "9".
                        epData._string = "2";
                        string s1 = data[2] + "" + data[3];
                        epData._value =Convert.ToInt32(s1, 16)*1.0f/255;
                    }
                        //窗帘
                    else if (data[1] == '4')
                    {
                        if (data[2] == '0' && data[3] == '0')
                        {
                            epData._bool = false;
                        }
                        else
                        {
                            epData._bool = true;
                        }
                        epData._string = "4";
                        // Mode '4' uses a fixed colour instead of one read from data.
                        epData._color = new Color(1,0.785f,0.4f,1);
                        string s1 = data[2] + "" + data[3];
                        epData._value = Convert.ToInt32(s1, 16) * 1.0f / 255;
                    }
                    
                    else if (data[1].ToString() == "8")
                    {
                        // Mode '8' reads a sub-mode at index 11, so it needs at least 12
                        // characters. '1' decodes the colour from characters 2–9 as in mode '1'.
                        // '2' sets _string "9" and no colour. Any other sub-mode leaves the result
                        // as it started.
                        if (data[11] =='1')
                        {
                            epData._string = "1";
                            epData._bool = true;
                            epData._value = 1;
                            
                            string s1 = data[2] + "" + data[3];
                            string s2 = data[4] + "" + data[5];
                            string s3 = data[6] + "" + data[7];
                            string s4 = data[8] + "" + data[9];
                            float color_r = Convert.ToInt32(s1, 16)*1.0f / 255;
                            float color_g = Convert.ToInt32(s2, 16) * 1.0f / 255;
                            float color_b = Convert.ToInt32(s3, 16) * 1.0f / 255;
                            float color_a = Convert.ToInt32(s4, 16) *1.0f / 255;

                            epData._color = new Color(color_r, color_g, color_b, color_a);
                        }else if (data[11] =='2')
                        {
                            epData._string = "9";
                            epData._bool = true;
                            epData._value = 1;
                        }
                    }
                    else if (data[1].ToString() == "9")
                    {
                        // Mode '9': data[3] alone decides on or off.
                        if (data[3] == '0')
                        {
                            epData._bool = false;
                            epData._string = "9";
                            epData._value = 0;
                        }
                        else
                        {
                            epData._bool = true;
                            epData._string = "9";
                            epData._value = 1;
                        }
                    }
                    break;
                //触摸开关Ⅲ 90
                case "91":
                    // Only mode '3' is decoded. Characters 2–5 are hex divided by 255 and halved
                    // to give t, and InverseLerp(1, 0, t) yields 1 − t clamped to 0–1 for blue.
                    // Characters 6–7 are the level, and "00" means off. Example: "0300FF80" gives
                    // t 0.5, colour (1, 1, 0.5, 1) and _value about 0.502.
                    if (data[1] == '3')
                    {
                        if (data[6] == '0' && data[7] == '0')
                        {
                            epData._bool = false;
                        }else
                        {
                            epData._bool = true;
                        }
                        string s1 = data.Substring(2, 4);
                        string s2 = data.Substring(6, 2);
                        float color_temp = (Convert.ToInt32(s1, 16)*1.0f / 255)/2;
                        epData._color = new Color(1,1, Mathf.InverseLerp(1,0, color_temp));

                        epData._value = Convert.ToInt32(s2, 16) * 1.0f / 255;

                        Debug.LogWarning("epData._value=======>"+ epData._value);
                    }
                    break;
                default:
                    break;
            }
            return epData;
        }
        /// <summary>
        /// 得到关闭命令控制 // 0:1 开关控制
        /// </summary>
        public static string GetButtonOffEpdata(string gwID, string devID, string type, string ep)
        {
            //epData 01，endPoint 00 off_0x60,01,00,00;
            string epData = string.Empty;
            // The command text is chosen by type alone; a type with an empty case or no case
            // returns string.Empty.
            switch (type)
            {
                //调光灯
                case "11":
                    epData = "0";
                    break;
                //窗帘 
                case "12":
                    epData = "0";
                    break;
                //恒温器 9008H
                case "13":
                    epData = "000";
                    break;
                //电池 
                case "15":
                    epData = "10";

                    break;

                //风淋室
                case "16":
                    epData = "0";
                    break;
                //除湿器 
                case "17":
                    break;
                //新风
                case "18":
                    break;
                //窗磁 
                case "21":
                    break;

                //红外感应器
                //温湿度传感器
                //86温感

                //水浸感应 
                case "24":
                    break;
                //迎宾灯
                case "25":
                    epData = "3";
                    break;
                //情景灯
                case "26":
                    epData = "3";
                    break;
                //羽和灯 0004 关 
                case "27":
                    epData = "4";
                    break;
                //恒温器G5
                case "28":
                    epData = "10";
                    break;
                //小家电设备 - -清扫机器人  
                case "29":
                    epData = "22";
                    break;

                //网关 
                //紧急按钮  
                case "50":
                    epData = "0";
                    break;
                //PM2.5传感器
                case "51":
                    epData = "0";
                    break;
                //绝对角度传感器
                case "52":
                    break;
                //绝对角度锁
                case "53":
                    break;
                //单线路
                case "61":
                    epData = "0";
                    break;
                //86温度传感器
                case "62":
                    epData = "0";
                    break;
                //86燃气开关
                case "63":
                    epData = "0";
                    break;
                //可控燃气锁，煤气 - - 备用
                case "65":
                    break;
                //智能门锁101A，102A，102B，大门门禁
                case "70":
                    break;
                //窗帘轨道电机 二级线路 窗帘2
                case "69":
                    epData = "2";
                    break;
                //冰箱
                case "67":
                    epData = "2";
                    break;
                case "68":
                    epData = "2";
                    break;
                //二路插座 230V  
                case "77":
                    epData = "10";
                    break;
                //嵌套开关规范 01路触摸 == 需要上下两个字节
                case "78":
                    epData = "00";
                    break;
                //嵌套开关规范 02路触摸
                case "80":
                    epData = "0000";
                    break;
                //嵌套开关规范 02路触摸
                case "81":
                    epData = "0000";
                    break;
                //触摸开关Ⅲ
                //长按炮台
                case "90":
                    // "90" and "91" share the same off text, as they share the on text "2255"
                    // below.
                    epData = "2000";
                    break;
                //触摸开关Ⅲ
                case "91":
                    epData = "2000";
                    break;
                case "E2":
                    epData = "1211100000000";
                    break;
                default:
                    break;
            }

            return epData;
        }

        /// <summary>
        /// 得到开启命令控制 //1:100 
        /// </summary>
        public static string GetButtonOnEpdata(string gwID, string devID, string type, string ep)
        {
            //epData 03，endPoint 02 on_0x63,01,00,02;
            string epData = string.Empty;
            // Covers the same type codes as GetButtonOffEpdata, and most pairs differ only in the
            // value. Example: "12" sends "100", which the "12" case of GetEpData divides by 100 to
            // read back as 1.
            switch (type)
            {
                //调光灯
                case "11":
                    epData = "1";
                    break;
                //窗帘 
                case "12":
                    epData = "100";
                    break;
                //恒温器 9008H
                case "13":
                    epData = "100";
                    break;
                //电池 
                case "15":
                    epData = "11";
                    break;
                //风淋室
                case "16":
                    epData = "1";
                    break;
                //除湿器 
                case "17":
                    break;
                //新风
                case "18":
                    break;
                //窗磁 
                case "21":
                    break;

                //红外感应器
                //温湿度传感器
                //86温感

                //水浸感应 
                case "24":
                    break;
                //迎宾灯
                case "25":
                    epData = "2";
                    break;
                //情景灯
                case "26":
                    epData = "4";
                    break;
                //羽和灯 0002 开  //地灯 0401 开
                case "27":
                    epData = "2";
                    break;
                //恒温器 G5
                case "28":
                    epData = "11";
                    break;
                //小家电设备 - -清扫机器人  
                case "29":
                    epData = "20";
                    break;
                //网关 
                //紧急按钮  
                case "50":
                    epData = "1";
                    break;
                //PM2.5传感器
                case "51":
                    epData = "1";
                    break;
                //绝对角度传感器
                case "52":
                    break;
                //绝对角度锁
                case "53":
                    break;
                //单线路
                case "61":
                    epData = "1";
                    break;
                //86温度传感器
                case "62":
                    epData = "1";
                    break;
                //86燃气开关
                case "63":
                    epData = "1";
                    break;
                //可控燃气锁，煤气 - - 备用
                case "65":
                    break;
                //智能门锁101A，102A，102B，大门门禁
                case "70":
                    break;
                //窗帘轨道电机 二级线路 窗帘2
                case "69":
                    epData = "1";
                    break;
                //冰箱
                case "67":
                    epData = "1";
                    break;
                case "68":
                    epData = "1";
                    break;

                //二路插座 230V  
                case "77":
                    epData = "11";
                    break;
                //嵌套开关规范 01路触摸 == 需要上下两个字节
                case "78":
                    epData = "01";
                    break;
                //嵌套开关规范 02路触摸
                case "80":
                    epData = "0100";
                    break;
                //嵌套开关规范 02路触摸
                case "81":
                    epData = "0100";
                    break;
                //触摸开关Ⅲ  //长按开关指令
                case "90":
                    epData = "2255";
                    break;
                //触摸开关Ⅲ  //长按开关指令
                case "91":
                    epData = "2255";
                    break;

                //E2布帘电机接管
                case "E2":
                    epData = "1111100000000";
                    break;
                default:
                    break;
            }
            return epData;

        }
        /// <summary>
        /// 设置对应触摸控制的颜色alpha = 1 控制翻转开
        /// </summary>
        public static string SetChangeColor(Color color)
        {
            // Each channel is scaled to 0–255, floored and zero-padded to three decimal digits,
            // and then "1" is put in front. Example: (1, 0.5, 0, 1) gives "1255127000255". A
            // channel above 1 yields more than three digits and shifts the layout.
            string r = string.Format("{0:000}", Mathf.FloorToInt(color.r * 255));
            string g = string.Format("{0:000}", Mathf.FloorToInt(color.g * 255));
            string b = string.Format("{0:000}", Mathf.FloorToInt(color.b * 255));
            string a = string.Format("{0:000}", Mathf.FloorToInt(color.a * 255));
            return "1" + r + g + b + a;
        }
        /// <summary>
        /// 平台1 变色功能的 选择 91代表翻面 
        /// </summary>
        public static string SetChangeColor(bool isChangeColor)
        {
            // Only two results exist, and both strings also appear as type codes in
            // GetDeviceIView, GetEpData and the command builders.
            if (isChangeColor)
            {
                return "91";
            }
            else
            {
                return "90";
            }
        }
    }
}
