/*
 * Snaps an entering gravity sphere to its centre, raises its pitch by 10% and sends it along its
 * forward axis at the same speed.
 */
using UnityEngine;

public class SphereRedirector : MonoBehaviour {
	
	void OnTriggerEnter(Collider col) {
		if(col.tag == Tag.GravitySphere && col.GetComponent<Rigidbody>() != null) {
			col.GetComponent<AudioSource>().pitch *= 1.1f;
			col.transform.position = transform.position;
			col.GetComponent<Rigidbody>().velocity = transform.forward * col.GetComponent<Rigidbody>().velocity.magnitude;
		}
	}
}
