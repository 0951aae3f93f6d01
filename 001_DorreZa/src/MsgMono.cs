using UnityEngine;

/// <summary>
/// A script that receives GameMessages: MessageManager sends each message to it while it is enabled.
/// </summary>
public class MsgMono : NewMono
{
	void OnEnable()
	{
		MessageManager.AddReceiver(this);
	}

	void OnDisable()
	{
		MessageManager.RemoveReceiver(this);
	}
}
