/*
 * Wraps a page-filter toggle button. It stores the click callback with the page name as the
 * listener parameter, and on selection it switches the label colour and the toggle state together.
 */
using UnityEngine;

namespace DorreZa.Core.View
{
	public class UIHuXingButton:MonoBehaviour
	{

		[SerializeField]
		private UILabel buttonText;
		[SerializeField]
		private UIToggle toggle;

		public void SetItemOnClick(UIEventListener.VoidDelegate callback,string pageName)
		{
			UIEventListener.Get(gameObject).onClick = callback;
			UIEventListener.Get(gameObject).parameter = pageName;
		}
			
		public void SetButtonText(string text)
		{
			buttonText.text = text;
		}

		public void SetUILabelColor(bool isSelect)
		{
			if(isSelect)
			{
				buttonText.color = new Color(234/255.0f,222/255.0f,133/255.0f);
			}else{
				buttonText.color = Color.black;
			}
			toggle.value = isSelect;
		}


	}
}
