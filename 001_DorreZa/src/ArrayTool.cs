using UnityEngine;

public class ArrayTool {

	/// <summary>
	/// 判断数组是否为空
	/// </summary>
	/// <param name="arr"></param>
	/// <returns></returns>
	public static bool isNullOrEmpty(object[] arr)
	{
		return arr == null || arr.Length == 0;
	}

	/// <summary>
	/// 获得数组的长度－[安全的方式]
	/// </summary>
	/// <param name="arr"></param>
	/// <returns></returns>
	public static int getSize(object[] arr)
	{
		return isNullOrEmpty(arr) ? 0 : arr.Length;	
	}

	/// <summary>
	/// Each argument must be an object[] or null, and null counts as 0. For example, (new
	/// object[2], null, new object[3]) gives 5.
	/// </summary>
	public static int getTotalSize(params object[] arrs)
	{
		int total = 0;
		foreach(object[] arr in arrs)
		{
			total += getSize(arr);	
		}
		
		return total;
	}
}
