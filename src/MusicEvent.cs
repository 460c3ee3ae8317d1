/*
 * Plays its AudioSource the first time the player enters and never again.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class MusicEvent : MonoBehaviour {

	bool played;
	void OnTriggerEnter(Collider col) {
		if (col.tag == Tag.Player && !played) {
			GetComponent<AudioSource>().Play();
			played = true;
		}
	}

}
