/*
 * One row of the gateway list: it shows the scene and device labels, stores the device id as the
 * click parameter and reports its toggle state.
 */
using UnityEngine;
using DorreZa.Message;
using DorreZa.Utils;

namespace DorreZa.Core.View
{    
    public class UIGatewayItem : MonoBehaviour 
	{
		[SerializeField]
		private UILabel sceneName;
		[SerializeField]
		private UILabel deviceTime;
		[SerializeField]
		private UIToggle toggle;

		public void SetItemOnClick(UIEventListener.VoidDelegate callback,string deviceId)//戳列表项，显示选中
		{
			UIEventListener.Get(toggle.gameObject).onClick = callback;
			// The click handler is attached to the toggle, but the id is stored on the row's own
			// object.
			UIEventListener.Get(gameObject).parameter=deviceId;
		}

		public void UpdateItem(string _scenename,string _devicename,string _deveciId)
		{
			if(_scenename.CheckValid())
			{
				this.sceneName.text = _scenename;
			}
			if(_devicename.CheckValid())
			{
				this.deviceTime.text = _devicename+":"+_deveciId;
			}
			else
			{
				this.deviceTime.text = "网关"+":"+_deveciId;
			}
		}
		public bool GetToggle()
		{
			return this.toggle.value;
		}
    }
}
