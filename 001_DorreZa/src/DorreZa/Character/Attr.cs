/*
 * Base class for attribute stores kept in dictionaries. AddAttr accumulates per int key, the
 * SetAttr overloads insert or overwrite for float, RM, Device_childs and AllDeviceData values, and
 * GetAttr and GetPercentAttr read float values back. Every method does nothing on a null
 * dictionary and returns 0 when there is nothing to read.
 */
using System.Collections.Generic;
using DorreZa.Net;
using UnityEngine;
using DorreZa.Core;

namespace DorreZa.Character{
	public class Attr {
		//Adds the attribute.方法,传入一个类型,每次递增value
		protected void AddAttr(ref Dictionary<int,float> dict,int type,float value)
		{
            // A null dictionary is ignored silently rather than throwing, so the value is lost.
            if (dict == null)
                return;
			// An existing key accumulates (stored 2, value 3 gives 5), while a new key starts at
			// the value itself.
			if(dict.ContainsKey(type))
				dict[type] += value;
			else
				dict.Add (type, value);
		}
		//Sets the attribute.对Dictionary的赋值
		protected void SetAttr(ref Dictionary<int,float> dict,int type,float value)//这个方法的参数为 集合
		{
            if (dict == null)
                return;
			if(dict.ContainsKey(type))
				dict[type] = value;
			else
				dict.Add (type, value);

		}

		//Sets the attribute.对Dictionary的赋值
		protected void SetAttr(Dictionary<string,RM> dict,string type,RM value)//这个方法的参数为 集合
		{
			if (dict == null)
				return;
			if(dict.ContainsKey(type))
				dict[type] = value;
			else
				dict.Add (type, value);

		}
		//Sets the attribute.对Dictionary的赋值
		protected void SetAttr(Dictionary<string,Device_childs> dict,string type,Device_childs value)
		{
			if (dict == null)
				return;
			if(dict.ContainsKey(type))
				dict[type] = value;
			else
				dict.Add (type, value);
		}
		//Sets the attribute.对Dictionary的赋值
		protected void SetAttr(Dictionary<string,AllDeviceData> dict,string type,AllDeviceData value)
		{
			if (dict == null)
				return;
			if(dict.ContainsKey(type))
				dict[type] = value;
			else
				dict.Add (type, value);
		}

		//对外返回一个值
		protected float GetAttr(ref Dictionary<int,float> dict,int type)
		{
			// Both a null dictionary and a missing key give 0, so callers cannot tell these apart
			// from a stored 0.
			if (dict == null)
				return 0;
			if(dict.ContainsKey(type))
				return dict[type];
			return 0;
		}
		//百分比获取方法
		protected float GetPercentAttr(ref Dictionary<int,float> dict,int type)
		{
			if (dict == null)
				return 0;
			// The stored value is returned unchanged, exactly as in GetAttr, with no percent
			// conversion.
			if(dict.ContainsKey(type))
				return dict[type];
			return 0;
		}


	}
}
