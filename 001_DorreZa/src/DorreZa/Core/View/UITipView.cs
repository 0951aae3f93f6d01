/*
 * Shows a tip text and passes a duration and callback to a TimeoutController, which is stopped on
 * StopTip or when this object is destroyed.
 */
using UnityEngine;
using DorreZa.Core.Model;
using DorreZa.Message;

namespace DorreZa.Core.View
{
    public class UITipView : MonoBehaviour 
	{
		[SerializeField]
		private UILabel TipText;
		[SerializeField]
		private TimeoutController time_out;

		void OnDestroy()
		{
			time_out.StopTimeOut ();
			
		}
		public void SetLabelText(string labeltext)
		{
			TipText.text = labeltext;
		}
		public void StartTimeOut(float value,Callback callback)
		{
			this.time_out.StartTimeOut (value,callback);
		}
		public void StopTip()
		{
			time_out.StopTimeOut ();
		}
    }
}
