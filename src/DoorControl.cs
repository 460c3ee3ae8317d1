using UnityEngine;

public class DoorControl : MonoBehaviour {

	public AudioClip openingSound;
	public AudioClip closingSound;
	public AudioClip lockedSound;
	bool isOpened;
	public bool canOpen = true;
	bool actionPressed;
	bool actionSeen;
	
	// Use this for initialization
	void Start () {
		isOpened = false;
	}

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
		// Input is ignored while any door animation plays, so a toggle cannot interrupt the
		// previous one.
		if ((actionSeen)&&(col.tag == Tag.Player)&&(!GetComponent<Animation>().isPlaying)){
			if (canOpen) {
				if (isOpened){
					GetComponent<Animation>().Play("_animDoorClose");
					GetComponentInChildren<AudioSource>().PlayOneShot(closingSound);
				} else {
					GetComponent<Animation>().Play("_animDoorOpen");
					GetComponentInChildren<AudioSource>().PlayOneShot(openingSound);
				}
				// The state flips only on a real open or close. The locked animation leaves
				// isOpened unchanged.
				isOpened=!isOpened;
			} else {
				GetComponent<Animation>().Play("_animDoorLocked");
				GetComponentInChildren<AudioSource>().PlayOneShot(lockedSound);

			}
		}
	}


}
