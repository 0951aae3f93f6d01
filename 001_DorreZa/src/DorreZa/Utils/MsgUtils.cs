/*
 * Turns server and client status codes into user-facing Chinese messages. GetError maps numeric
 * code strings to error text and falls back to a generic "other error" message. GetSuccess maps
 * command names to success text, using a second argument only for "control", and falls back to an
 * empty string. Both methods are static and stateless: each reuses its parameter as the result
 * variable and returns it after the switch.
 */
using UnityEngine;

namespace DorreZa.Utils
{
    /// <summary>
    /// 消息处理工具类
    /// </summary>
    public class MsgUtils
    {
        /// <summary>
        ///  错误码
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> m_CodeDic;

        /// <summary>
        ///  成功码
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> m_StatusDic;


        /// <summary>
        /// Matching is exact, on the string form of the code, so "011" or " 11" falls to default.
        /// Several codes share one message: 3005 and 3007 both give "未知错误". 200 is listed here too
        /// and yields a success text despite the method's role.
        /// </summary>
        public static string GetError(string error_code)
        {
            // A null error_code matches no case label in a C# string switch, so it reaches default
            // and returns "其他错误" without throwing.
            switch (error_code)
            {
                case "11":
                    error_code = "网关不在线,网关绑定失败";
                    break;
                case "12":
                    error_code = "网关ID错误";
                    break;
                case "13":
                    error_code = "网关密码错误";
                    break;
                case "14":
                    error_code = "网关在其他服务端";
                    break;
                case "15":
                    error_code = "超过网关连接数";
                    break;
                case "16":
                    error_code = "网关未激活";
                    break;
                case "1001":
                    error_code = "url 或 cmd 错误";
                    break;
                case "2000":
                    error_code = "TOKEN 失效";
                    break;
                case "2001":
                    error_code = "云 ID 与与密码不匹配";
                    break;
                case "2010":
                    error_code = "非法用户";
                    break;
                case "2103":
                    error_code = "重复绑定设备";
                    break;
                case "2105":
                    error_code = "设备信息不存在";
                    break;
                case "3001":
                    error_code = "Token 失效,请重新初始化";
                    break;
                case "3010":
                    error_code = "参数为空";
                    break;
                case "3011":
                    error_code = "参数长度错误";
                    break;
                case "3012":
                    error_code = "参数格式错误";
                    break;
                case "3000":
                    error_code = "其他";
                    break;
                case "3005":
                    error_code = "未知错误";
                    break;
                //3007:未知错误
                case "3007":
                    error_code = "未知错误";
                    break;
                case "2019":
                    error_code = "网关不存在,或者网关已经掉线";
                    break;
                case "1006":
                    error_code = "获取结果超时";
                    break;
                case "200":
                    // A caller passing "200" gets the running-normally text, not an error.
                    error_code = "程序运行正常";
                    break;
                case "404":
                    error_code = "链接指向的网页不存在,原始网页URL失效";
                    break;
                case "500":
                    error_code = "内部服务器错误";
                    break;
                //获取家具模型
                case "101":
                    error_code = "获取家具模型为空";
                    break;
                case "102":
                    error_code = "获取家具类型失败";
                    break;
                //获取预制房间
                case "103":
                    error_code = "获取预制户型的场景不存在";
                    break;
                case "104":
                    error_code = "下载预制户型的场景不存在";
                    break;
                case "105":
                    error_code = "获取预制户型的点数据失败";
                    break;
                case "201":
                    error_code = "获取场景数据失败";
                    break;
                case "202":
                    error_code = "下载场景数据失败";
                    break;
                case "1002":
                    error_code = "请确认你周围的网络环境";//网络无响应
                    break;
                case "301":
                    error_code = "登陆密码错误";//登陆密码不匹配
                    break;
                case "302":
                    error_code = "登陆用户名错误";//登陆用户名不匹配
                    break;
                case "303":
                    error_code = "用户注册存在";
                    break;
                case "304":
                    error_code = "网关注册存在";
                    break;
                case "305":
                    error_code = "网关不存在,无法解除";
                    break;
                case "306":
                    error_code = "该网关/用户名不匹配,无法查询到网关信息";
                    break;
                case "308":
                    error_code = "获取房间列表失败";
                    break;

                case "311":
                    error_code = "输入旧密码错误";
                    break;

                case "401":
                    error_code = "查询历史数据信息失败";
                    break;
                //http请求头错误---类似网关操作中对网关有操作地址相同，但命令不同，随意编写
                case "10001":
                    error_code = "连接时头文件不恰当";
                    break;
                //修改的场景名已存在
                case "601":
                    error_code = "修改的场景名已存在";
                    break;
                //旧场景名不存在
                case "602":
                    error_code = "旧场景名不存在";
                    break;
                // Every code not listed, including HTTP statuses other than 200, 404 and 500,
                // collapses to one generic message, so the original code is lost unless the caller
                // keeps it.
                default:
                    error_code = "其他错误";
                    break;
            }
            // The returned string is always one of the texts above, never the input code.
            return error_code;
        }

        //成功消息处理
        public static string GetSuccess(string success_code, string cmd)
        {
            // Keys are case-sensitive command names, e.g. "Binding" and "DW" must match exactly.
            // cmd is read only in the "control" case, so other keys accept any cmd, including
            // null.
            switch (success_code)
            {
                case "version":
                    success_code = "获取版本号成功";
                    break;
                case "login":
                    success_code = "登录成功";
                    break;
                case "registered":
                    success_code = "注册成功";
                    break;
                case "Binding":
                    success_code = "绑定网关成功";
                    break;
                case "ResolveDel":
                    success_code = "删除房间成功";
                    break;
                 //获取预制户型接口
                case "pt":
                    success_code = "获取预制户型成功";
                    break;
                 //获取房间列表接口
                case "GetListsOfRooms":
                    success_code = "获取房间列表成功";
                    break;
                //修改密码
                case "modify":
                    success_code = "修改密码成功";
                    break;
                case "unbind":
                    success_code = "解除网关成功";
                    break;
                 //查询网关信息
                case "gwidpassword":
                    success_code = "查询网关信息成功";
                    break;
                case "ResolveUp":
                    success_code = "上传房间数据成功";
                    break;
                case "ScenesMap":
                    success_code = "上传房间图片成功";
                    break;
                case "hrm":
                    success_code = "获取家具分类成功";
                    break;
                case "DW":
                    success_code = "获取家具模型成功";
                    break;
                case "ResolveDown":
                    success_code = "下载房间数据成功";
                    break;
                case "refresh":
                    success_code = "获取设备成功";
                    break;
                //修改场景名
                case "ModifyScenesName":
                    success_code = "修改场景名称成功";
                    break;
                case "control":
                    // Here cmd must be non-null because Equals is called on it. Sub-commands "58",
                    // "59", "21" and "12" pick find, add, rename and control-device messages
                    // respectively.
                    if (cmd.Equals("58"))
                    {
                        success_code = "找设备成功";
                    }
                    else if (cmd.Equals("59"))
                    {
                        success_code = "添加设备成功";
                    }
                    else if (cmd.Equals("21"))
                    {
                        success_code = "修改设备名称成功";
                    }
                    else if (cmd.Equals("12"))
                    {
                        success_code = "控制设备成功";
                    }
                    // If cmd matches none of the four, success_code is left unchanged and the
                    // method returns the literal "control".
                    break;
                case "product":
                    success_code = "获取设备信息成功";
                    break;
                case "enterScene":
                    success_code = "获取家具设备网关信息成功";
                    break;
                case "down":
                    success_code = "下载预制户型数据成功";
                    break;
                default:
                    // An unknown key yields string.Empty rather than a fallback message, so
                    // callers can test for an empty result to decide whether to show anything.
                    success_code = string.Empty;
                    break;
            }
            return success_code;
        }
    }
}
