/*
 * A message carrying a newly instantiated hit object, dispatched as soon as it is constructed.
 */
using UnityEngine; 

public class HitObjInstantiatedMsg : GameMessage
{
	private GameObject _go;
	public HitObjInstantiatedMsg(GameObject go)
	{
		_go = go;
		
		MessageManager.dispatch(this);		
	}
	
	public GameObject go{
		get{
			return _go;	
		}
	}
	
}
