/*
 * Plays the animCamera clip each time the Jump button goes down.
 */
using UnityEngine;

public class CameraAnimation : MonoBehaviour {
	
	void Update () {
		if(Input.GetButtonDown("Jump")) {
			GetComponent<Animation>().Play("animCamera");
		}
	}
}
