/*
 * Starts an endlessly repeating, eased back-and-forth move of this object along x.
 */
using UnityEngine;

public class MoveSample : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        iTween.MoveBy(this.gameObject, iTween.Hash( "x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1 ));
    }
}
