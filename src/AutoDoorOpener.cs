/*
 * Plays the door's "_doorOpen" animation once, as soon as the object starts.
 */
using UnityEngine;

public class AutoDoorOpener : MonoBehaviour {

	void Start () {
		GetComponent<Animation> ().Play ("_doorOpen");
	}

}
