using UnityEngine;
namespace DorreZa
{
	/// <summary>
	/// Start is empty, so attaching this has no effect.
	/// </summary>
	public class NewBehaviourScript : MonoBehaviour {

		// Use this for initialization
		void Start () {
	
		}
	}
}
