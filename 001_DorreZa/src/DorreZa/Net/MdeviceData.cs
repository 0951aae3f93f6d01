using UnityEngine;

namespace DorreZa.Net
{
	public class MdeviceData 
	{
		/// <summary>
		/// Defaults to an empty ID and gateway at the origin, with config ID "01".
		/// </summary>
		public MdeviceData () : this (string.Empty, Vector2.zero, string.Empty, "01")
		{
			show = true;
		}
		
		/// <summary>
		/// show always starts true. isLock is false, angle 0 and skin null until assigned.
		/// </summary>
		public MdeviceData (string deviceID, Vector2 pos2D, string gwid,string configid)
		{
			this.deviceID = deviceID;
			this.Pos2D = pos2D;
			this.gwID = gwid;
			this.configid = configid;
			show = true;
		}
		
		/// <summary>
		/// 设备ID
		/// </summary>
		/// <value>The device I.</value>
		public string deviceID{ get; set;}

		/// <summary>
		/// 设备坐标
		/// </summary>
		/// <value>The pos2 d.</value>
		public Vector2 Pos2D{ get; set;}


		/// <summary>
		/// 皮肤
		/// </summary>
		/// <value>The skin.</value>
		public string skin{ get; set;}

		/// <summary>
		/// 如果设备ON，锁定位置和角度
		/// </summary>
		/// <value><c>true</c> if this instance is lock; otherwise, <c>false</c>.</value>
		public bool isLock{ get; set;}

		/// <summary>
		/// 网关ID
		/// </summary>
		/// <value>The gwI.</value>
		public string gwID{ get; set;}


		/// <summary>
		/// 设备配置Id
		/// </summary>
		/// <value>The configid.</value>
		public string configid{get;set;}

		/// <summary>
		/// 角度.
		/// </summary>
		/// <value>The angle.</value>
		public float angle{ get; set;}

		/// <summary>
		/// 开关真实的位置
		/// </summary>
		/// <value>The switch real position.</value>
		public Vector2 switchRealPos{ get; set;}

		/// <summary>
		/// 设备是否显示
		/// </summary>
		/// <value>The show.</value>
		public bool show{ get; set;}

	}
}
