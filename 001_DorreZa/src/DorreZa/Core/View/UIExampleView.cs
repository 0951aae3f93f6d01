/*
 * Empty MonoBehaviour that ExampleView looks up on its game object in Init.
 */
using UnityEngine;

namespace DorreZa.Core.View
{
	public class UIExampleView : MonoBehaviour
	{
	}
}
