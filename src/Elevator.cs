using UnityEngine;

public class Elevator : MonoBehaviour {
	bool inUse;
	public GameObject elevator;
	public GameObject sound;

	void OnTriggerStay(Collider col){
		if ((Input.GetButtonDown ("Action"))&&(col.tag == Tag.Player) && !inUse){
			// inUse is never reset, so the lift runs only once.
			inUse = true;
			elevator.GetComponent<Animation>().Play();
			sound.GetComponent<AudioSource>().Play();
		}
	}
}
