/*
 * A message carrying a sound on/off flag, dispatched when it is constructed.
 */
using UnityEngine;
 
public class ToggleSoundMsg : GameMessage
{
	private bool _on;
	public ToggleSoundMsg(bool on)
	{
		_on = on;
		
		MessageManager.dispatch(this);	
	}
	
	public bool on{
		get{
			return _on;	
		}
	}
	
}
