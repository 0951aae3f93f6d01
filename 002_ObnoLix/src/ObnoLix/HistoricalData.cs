/*
 * Fetches a device's history records from the cloud and reports the outcome in a status code
 * instead of throwing. Each method builds a JSON body holding the device ID and type, adds command
 * headers, and posts it through JsonPost_Cloudinit to ASS_URL. The reply is deserialized into
 * HISTORY_DATA. Success sets status 0. Any exception from the post or the parse sets status -1 and
 * copies the raw reply into debug.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Net;//WEB请求类库
using System;
using Newtonsoft.Json.Linq;//JSON类库
using Newtonsoft.Json;//JSON操作类库

namespace ObnoLix {
	/// <summary>
	/// Historical data.
	/// </summary>
	public class HistoricalData : Valnerex_DATA{



		/// <summary>
		/// _V2.1.7_Gets the history data.
		/// </summary>
		/// <returns>The history data.</returns>
		public static HISTORY_DATA GetHistoryData(string deviceId,string type)
		{
			HISTORY_DATA hd = new HISTORY_DATA();
			
			JObject req_jObject = new JObject();
			req_jObject["deviceId"] = deviceId;//设备ID
			req_jObject["type"] = type;//设备类型

			WebHeaderCollection req_Collection =  new WebHeaderCollection();
			req_Collection.Add("cmd", "HistoryData");
			req_Collection.Add("type", "GetData");


			string result_de = String.Empty;
			try
			{
				// If the post itself throws, result_de is still String.Empty, so debug ends up
				// empty in the catch.
				result_de = JsonPost_Cloudinit(req_jObject, req_Collection, ASS_URL);//带缓存层的数据请求

				// A reply of JSON null makes DeserializeObject return null, and unboxing null into
				// the struct throws, which also lands in the catch.
				hd = (HISTORY_DATA)JsonConvert.DeserializeObject(result_de, typeof(HISTORY_DATA));//解析

				// This overrides any status value carried in the reply body.
				hd.status = 0;

				return hd;
			}
			catch
			{
				hd.debug = result_de;
				hd.status = -1;
			}

			return hd;

		}
		

		/// <summary>
		/// _V2.1.7_获取某时间段的历史数据.
		/// </summary>
		/// <param name="deviceId">Device identifier.</param>
		/// <param name="type">Type.</param>
		public static HISTORY_DATA GetHistoryDataTen(string deviceId,string type)
		{
			HISTORY_DATA hd = new HISTORY_DATA();
			
			JObject req_jObject = new JObject();
			req_jObject["deviceId"] = deviceId;//设备ID
			req_jObject["type"] = type;//设备类型
			
			WebHeaderCollection req_Collection =  new WebHeaderCollection();
			req_Collection.Add("cmd", "HistoryData");
			// Same as GetHistoryData except for this header value, which selects the different
			// server operation.
			req_Collection.Add("type", "GetDatas");


			string result_de = String.Empty;
			try
			{
				result_de = JsonPost_Cloudinit(req_jObject, req_Collection, ASS_URL);//带缓存层的数据请求
				
				hd = (HISTORY_DATA)JsonConvert.DeserializeObject(result_de, typeof(HISTORY_DATA));//解析
				
				hd.status = 0;

				return hd;
			}
			catch
			{
				hd.debug = result_de;
				hd.status = -1;
			}
			
			return hd;
			
		}


	}

	/// <summary>
	/// 历史数据类
	/// </summary>
	public struct HISTORY_DATA
	{
		public List<HistoryData> HistoryData{get;set;}
		/// <summary>
		/// 0 means success and -1 means failure here; OverallSituation also uses 1 to mark a query
		/// still running.
		/// </summary>
		public int status{get;set;}
		public string debug{get;set;}
	}

	public struct HistoryData
	{
		public string gwId{get;set;}
		public string deviceId{get;set;}
		public string Data{get;set;}
		public string Time{get;set;}
	}
}
