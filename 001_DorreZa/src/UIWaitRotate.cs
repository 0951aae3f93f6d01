/*
 * Spins its object at 200 degrees per second around the z axis.
 */
using UnityEngine;

public class UIWaitRotate : MonoBehaviour
{
	public int type = 0;
	void Update ()
	{
		// A positive type reverses the spin direction.
		if(type > 0)
		{
			transform.Rotate(-Vector3.forward * Time.deltaTime * -200);
		}
		else
		{
			transform.Rotate(Vector3.forward * Time.deltaTime * -200);
		}
	}
}
