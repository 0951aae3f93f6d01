/*
 * Exposes a Root object reachable through IconView's public mView; Start is empty.
 */
using UnityEngine;

public class UIIconView : MonoBehaviour
{
	public GameObject Root;

	void Start()
	{

	}
}
