using UnityEngine;

public class LSTest : NewMono
{

	// Use this for initialization
	void Awake ()
	{
	}
}
