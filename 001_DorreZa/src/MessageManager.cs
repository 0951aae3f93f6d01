using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends a GameMessage at once to every enabled MsgMono, as the method named "on" and the message's class name without
/// its "Msg" ending (ToggleSoundMsg calls onToggleSound), with the message as argument; a script without that method
/// ignores it.
/// </summary>
public static class MessageManager
{
	private static List<MsgMono> receivers = new List<MsgMono>();

	internal static void AddReceiver(MsgMono receiver)
	{
		if (!receivers.Contains(receiver))
		{
			receivers.Add(receiver);
		}
	}

	internal static void RemoveReceiver(MsgMono receiver)
	{
		receivers.Remove(receiver);
	}

	public static void dispatch(GameMessage msg)
	{
		string name = msg.GetType().Name;
		if (name.EndsWith("Msg"))
		{
			name = name.Substring(0, name.Length - 3);
		}
		foreach (MsgMono receiver in receivers.ToArray())
		{
			receiver.gameObject.SendMessage("on" + name, msg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
