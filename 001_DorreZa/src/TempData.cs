/*
 * Static strings whose values equal their own field names, plus model and image version counters
 * that both start at 0.
 */
using UnityEngine;


//临时数据类继承MonoBehaviour
public class TempData : MonoBehaviour {
	//静态string类设定一个值
	public static string  roleId = "roleId";//实例化字符串
	public static string accountName = "accountName";
	public static string accountPassword = "accountPassword";
	public static string accountid = "accountid";
	public static string isRemeberPassword = "isRemeberPassword";
	public static string firstLogin = "firstLogin";

    public static int VERSION_MODEL = 0;//服务器版本
    public static int VERSION_IMAGE = 0;
}
