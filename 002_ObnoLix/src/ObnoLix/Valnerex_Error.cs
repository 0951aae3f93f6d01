/*
 * Translates status codes returned by requests into Chinese messages for display. Two methods hold
 * the same code-to-message table. Error_Status is public and static, so it can be called without
 * an instance. Error_status is a protected instance method, so only this class or types derived
 * from it can call it. Neither keeps state, so calls can come in any order.
 */
namespace ObnoLix
{
    /// <summary>
    /// Declares no fields, so both lookups depend only on their argument; code outside the class
    /// can reach Error_status only through a derived type.
    /// </summary>
    public class Valnerex_Error
    {
        #region Error Control
        /// <summary>
        /// 处理请求返回的状态码
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static string Error_Status(string status)
        {
            // The switch compares the whole code string exactly and case-sensitively, so a value
            // such as " 200" with a leading space misses every case and reaches default; a null
            // code also reaches default because no case matches null. The parameter is overwritten
            // with the message and returned, so the caller does not get the original code back.
            switch (status)
            {
                // Codes from several ranges sit in one table: HTTP-style values such as 200, 404
                // and 500, three-digit values from 101 to 401, and four- or five-digit values from
                // 1001 to 10001. Every label is distinct, so the order of the cases does not
                // change the result.
                case "1001":
                    status = "url 或 cmd 错误";
                    break;
                case "2000":
                    status = "TOKEN 失效";
                    break;
                case "2001":
                    status = "云 ID 与与密码不匹配";
                    break;
                case "2010":
                    status = "非法用户";
                    break;
                case "2103":
                    status = "重复绑定设备";
                    break;
                case "2105":
                    status = "设备信息不存在";
                    break;
                case "3001":
                    status = "Token 失效,请重新初始化";
                    break;
                case "3010":
                    status = "参数为空";
                    break;
                case "3011":
                    status = "参数长度错误";
                    break;
                case "3012":
                    status = "参数格式错误";
                    break;
                case "3000":
                    status = "其他";
                    break;
                // 3005 and 3007 map to the same unknown-error text, while 3000 maps to a different
                // one, so a caller cannot tell 3005 from 3007 by the returned string.
                case "3005":
                    status = "未知错误";
                    break;
                case "3007":
                    status = "未知错误";
                    break;
                case "2019":
                    status = "网关不存在,或者网关已经掉线";
                    break;
                case "1006":
                    status = "获取结果超时";
                    break;
                // 200 yields a message that the program is running normally, so getting a message
                // back does not by itself mean the request failed.
                case "200":
                    status = "程序运行正常";
                    break;
                case "404":
                    status = "链接指向的网页不存在,原始网页URL失效";
                    break;
                case "500":
                    status = "内部服务器错误";
                    break;
                case "101":
                    status = "获取家具模型为空";
                    break;
                case "102":
                    status = "获取家具类型失败";
                    break;
                case "103":
                    status = "获取预制户型的场景不存在";
                    break;
                case "104":
                    status = "下载预制户型的场景不存在";
                    break;
                case "105":
                    status = "获取预制户型的点数据失败";
                    break;
                // 201 and 202 separate failing to get scene data from failing to download it, as
                // 103 and 104 do for preset floor-plan scenes.
                case "201":
                    status = "获取场景数据失败";
                    break;
                case "202":
                    status = "下载场景数据失败";
                    break;
                case "1002":
                    status = "请确认你周围的网络环境";
                    break;
                case "301":
                    status = "登陆密码错误";
                    break;
                case "302":
                    status = "登陆用户名错误";
                    break;
                case "303":
                    status = "用户注册存在";
                    break;
                case "304":
                    status = "网关注册存在";
                    break;
                case "305":
                    status = "网关不存在,无法解除";
                    break;
                case "306":
                    status = "该网关/用户名不匹配,无法查询到网关信息";
                    break;
                case "401":
                    status = "查询历史数据信息失败";
                    break;
                case "10001":
                    status = "连接时头文件不恰当";
                    break;
                // Any code not listed, including an empty string, becomes the generic other-error
                // text, so the method never returns null and never throws.
                default:
                    status = "其他错误";
                    break;
            }
            return status;
        }
        /// <summary>
        /// 处理请求返回的状态码
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        protected string Error_status(string status)
        {
            // Maps exactly the same codes to the same messages as Error_Status above; a code added
            // or changed in one table has to be added or changed in the other for the two to
            // agree.
            switch (status)
            {
                case "1001":
                    status = "url 或 cmd 错误";
                    break;
                case "2000":
                    status = "TOKEN 失效";
                    break;
                case "2001":
                    status = "云 ID 与与密码不匹配";
                    break;
                case "2010":
                    status = "非法用户";
                    break;
                case "2103":
                    status = "重复绑定设备";
                    break;
                case "2105":
                    status = "设备信息不存在";
                    break;
                case "3001":
                    status = "Token 失效,请重新初始化";
                    break;
                case "3010":
                    status = "参数为空";
                    break;
                case "3011":
                    status = "参数长度错误";
                    break;
                case "3012":
                    status = "参数格式错误";
                    break;
                case "3000":
                    status = "其他";
                    break;
                case "3005":
                    status = "未知错误";
                    break;
                case "3007":
                    status = "未知错误";
                    break;
                case "2019":
                    status = "网关不存在,或者网关已经掉线";
                    break;
                case "1006":
                    status = "获取结果超时";
                    break;
                case "200":
                    status = "程序运行正常";
                    break;
                case "404":
                    status = "链接指向的网页不存在,原始网页URL失效";
                    break;
                case "500":
                    status = "内部服务器错误";
                    break;
                case "101":
                    status = "获取家具模型为空";
                    break;
                case "102":
                    status = "获取家具类型失败";
                    break;
                case "103":
                    status = "获取预制户型的场景不存在";
                    break;
                case "104":
                    status = "下载预制户型的场景不存在";
                    break;
                case "105":
                    status = "获取预制户型的点数据失败";
                    break;
                case "201":
                    status = "获取场景数据失败";
                    break;
                case "202":
                    status = "下载场景数据失败";
                    break;
                case "1002":
                    status = "请确认你周围的网络环境";
                    break;
                case "301":
                    status = "登陆密码错误";
                    break;
                case "302":
                    status = "登陆用户名错误";
                    break;
                case "303":
                    status = "用户注册存在";
                    break;
                case "304":
                    status = "网关注册存在";
                    break;
                case "305":
                    status = "网关不存在,无法解除";
                    break;
                case "306":
                    status = "该网关/用户名不匹配,无法查询到网关信息";
                    break;
                case "401":
                    status = "查询历史数据信息失败";
                    break;
                case "10001":
                    status = "连接时头文件不恰当";
                    break;
                // Same fallback as the static version: unlisted, empty or null codes give the
                // generic other-error text.
                default:
                    status = "其他错误";
                    break;
            }
            return status;
        }
        #endregion
    }
}
