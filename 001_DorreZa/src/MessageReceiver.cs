/*
 * Holds a GameObject and a method name. send calls that method by SendMessage, skipping destroyed
 * targets and empty names.
 */
using UnityEngine;

public class MessageReceiver
{
	private string _func;
	private GameObject _receiver;
	public MessageReceiver(GameObject receiver,string func)
	{
		_receiver = receiver;
		_func = func;
	}
	public void send()
	{
		if(_receiver && !string.IsNullOrEmpty(_func))
		{
			_receiver.SendMessage(_func,SendMessageOptions.DontRequireReceiver);	
		}
	}
}
