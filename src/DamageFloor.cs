/*
 * Kills a player who enters and plays its sound, and resets the gun when a gravity sphere's
 * non-trigger collider enters.
 */
using UnityEngine;

public class DamageFloor : MonoBehaviour {

	void Awake() {
		GetComponent<Collider>().isTrigger = true;
	}

	void OnTriggerEnter(Collider col) {
		if (col.tag == Tag.Player) {
			GetComponent<AudioSource>().Play();
			col.gameObject.GetComponent<HealthManager>().Death();
		}

		if (col.tag == Tag.GravitySphere && !col.isTrigger) {
			GameObject.FindGameObjectWithTag(Tag.Gun).GetComponent<Gun>().ResetGun();
		}
	}
}
