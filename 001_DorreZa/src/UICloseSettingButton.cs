/*
 * Sends UI_TopView_CloseSettingButton when NGUI delivers a click here.
 */
using UnityEngine;
using DorreZa.Message;
public class UICloseSettingButton : MonoBehaviour {

	void OnClick()
	{
		UIMessageManager.SendMsg(UIMessageType.UI_TopView_CloseSettingButton);
	}
}
