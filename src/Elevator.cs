using UnityEngine;

public class Elevator : MonoBehaviour {
	bool inUse;
	public GameObject elevator;
	public GameObject sound;
	bool actionPressed;
	bool actionSeen;

	void Update () {
		// A press is kept until a physics step sees it: OnTriggerStay runs only in physics
		// steps, and a rendered frame can pass with none.
		actionPressed = actionPressed || Input.GetButtonDown ("Action");
	}

	void FixedUpdate () {
		actionSeen = actionPressed;
		actionPressed = false;
	}

	void OnTriggerStay(Collider col){
		if ((actionSeen)&&(col.tag == Tag.Player) && !inUse){
			// inUse is never reset, so the lift runs only once.
			inUse = true;
			elevator.GetComponent<Animation>().Play();
			sound.GetComponent<AudioSource>().Play();
		}
	}
}
