/*
 * Declares plain public-field data containers for scene objects, model placement, line segments,
 * type names and device readings, plus two enums; no behavior is defined here.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Newtonsoft.Json.Linq;


namespace ObnoLix
{
	public struct OBJ
	{
		public string name_;
		public Vector3 position;
		public Vector3 localEulerAngles;
		public Vector3 localScale;
	}
	public struct MODELSTRUCTDATA
	{
		public string topName;
		public string fitmentIcon;
		public Vector3 Position;
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale;
		public int currIndex;
		public string ConnectEP;
		public string devid;
        public string devType;
		/// <summary>
		/// Copying this struct copies only the list reference, so every copy shares one list.
		/// </summary>
		public List<Data> epdevs;
	}
	public struct LINE
	{
		public Vector3 v1;
		public Vector3 v2;
	}
	public struct EACHLINE
	{
		/// <summary>
		/// This is null in a default value, so callers must create the list before adding segments.
		/// </summary>
		public List<LINE> LINE_VECTOR;
	}
	public struct strname
	{
		public string TopTypename;
		public string typename;
	}
	public enum MapType
	{
		ScenesMap,
		HeadPortrait
	}
	public enum isClose { normal, close, open }

    public struct ReturnType  //返回的值
	{
		public bool R_bool;//设备的开关状态
		public string R_string;//设备的是哪种开关类型（四路开关...等）
		public string R_wendu;//温度
		public string R_sidu;//湿度
		public float R_value;
		public Color R_color; //灯具颜色
		public JObject jos;   //开关的选项列表

	}
}
