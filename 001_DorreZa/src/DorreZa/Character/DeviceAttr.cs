/*
 * Publishes device-related records into shared static dictionaries. Each constructor fills only
 * one of the three lists, and the matching Update method copies that list into its static
 * dictionary through Attr.SetAttr. Calling an Update method whose list was not supplied leaves the
 * dictionaries untouched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DorreZa.Core;
using UnityEngine;
using DorreZa.Net;

//继承自Attr类,Attr类主要是字典方法
namespace DorreZa.Character{
	
	/// <summary>
	/// 设备链接属性类
	/// </summary>
	public class DeviceAttr : Attr{

		/// <summary>
		/// Each constructor replaces only one of these lists, so the other two stay empty for that
		/// instance.
		/// </summary>
		private List<RM> mDataFurniture = new List<RM> (); 
		private List<Device_childs> mDataDevice = new List<Device_childs> ();
		private List<AllDeviceData> mAttrsDevice = new List<AllDeviceData> ();

		public DeviceAttr (List<RM> _mData)//List泛型类,class List<T>: IList<T>, ICollection<T>, IList, ICollection,
		                                                                     //IEnumerable<T>, IEnumerable 
		{
			mDataFurniture = _mData;
		}

		public DeviceAttr (List<Device_childs> _mData){
			mDataDevice = _mData;
		}

		public DeviceAttr(List<AllDeviceData> _mData){
			mAttrsDevice = _mData;
		}

		/// <summary>
		/// Static, so every instance writes into the same lookups that other classes read, such as
		/// DeviceData in Control3DView.Show.
		/// </summary>
		public static Dictionary<string, RM> FurnitureData = new Dictionary<string, RM>();
		public static Dictionary<string, Device_childs> DeviceData = new Dictionary<string, Device_childs>();
		public static Dictionary<string, AllDeviceData> DeviceAttrs = new Dictionary<string, AllDeviceData>();

		//全局数据,供各个设备的控制类调用
		public void UpdateFurnitureData(){
			if (mDataFurniture != null && mDataFurniture.Count > 0) {
				for (int i = 0; i < mDataFurniture.Count; i++) {
					// Keyed by ModelFileName; records sharing a file name overwrite each other, so
					// the last one in the list wins.
					SetAttr (FurnitureData, mDataFurniture[i].ModelFileName, mDataFurniture[i]);
				}
			}
		}

		public void UpdateDeviceData(){
			if (mDataDevice != null && mDataDevice.Count > 0) {
				for (int i = 0; i < mDataDevice.Count; i++) {
					// Keyed by device_childId, which Control3DView.Show later uses to look up a
					// device.
					SetAttr (DeviceData, mDataDevice[i].device_childId, mDataDevice[i]);
				}
			}
		}

		public void UpdateDeviceAttrs(){
			if (mAttrsDevice != null && mAttrsDevice.Count > 0) {
				for (int i = 0; i < mAttrsDevice.Count; i++) {
					// Keyed by Type, so only the last record of each type is kept.
					SetAttr (DeviceAttrs, mAttrsDevice [i].Type, mAttrsDevice[i]);
				}
			}
		}
	}
}
