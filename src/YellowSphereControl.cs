/*
 * Spins the placed yellow sphere and suspends gravity for whatever is inside it: the player
 * through GravityWalker and other rigidbodies directly. Movable objects inside are also lit
 * yellow. Leaving the trigger or destroying the sphere undoes these changes.
 */
using UnityEngine;

public class YellowSphereControl : MonoBehaviour {
	
	public Vector3 scrollSpeed;
	
	void Update () {
		transform.rotation *= Quaternion.Euler(scrollSpeed);
	}
	
	void OnTriggerEnter(Collider col) {
		if(col.tag == Tag.Player) {
			col.gameObject.GetComponent<GravityWalker>().useGravity = false;
		}
		
		if(col.tag == Tag.Movable) {			
			col.GetComponent<MovableControl>().SetYellow();
			col.GetComponent<Light>().enabled = true;
		}
	}
	
	void OnTriggerStay(Collider col) {
		// Runs each physics step that a rigidbody stays inside, keeping its gravity off. The
		// player is skipped because its GravityWalker flag is set on entry.
		if(col.GetComponent<Rigidbody>() && col.tag != Tag.Player) {
			col.GetComponent<Rigidbody>().useGravity = false;
		}
	}
	
	void OnTriggerExit(Collider col) {
		if(col.GetComponent<Rigidbody>()) {
			if(col.tag == Tag.Player) {
				col.gameObject.GetComponent<GravityWalker>().useGravity = true;
			}
			else {
				col.GetComponent<Rigidbody>().useGravity = true;
			}
			
			if(col.tag == Tag.Movable) {
				col.GetComponent<MovableControl>().SetNeutral();
				col.GetComponent<Light>().enabled = false;
			}
		}
	}
	
	void OnDestroy() {
		// Objects still inside when the sphere is destroyed are found with an overlap test of
		// radius half the x scale, for example 1 for a scale of 2. Their gravity and colour are
		// then restored, while gravity spheres are left unchanged.
		Collider[] cols = Physics.OverlapSphere(transform.position, 0.5f * transform.localScale.x);
		
		foreach(Collider col in cols) {
			if(col.GetComponent<Rigidbody>() && col.tag != Tag.Player && col.tag != Tag.GravitySphere) {
				col.GetComponent<Rigidbody>().useGravity = true;
			}
			
			if(col.tag == Tag.Movable) {
				col.GetComponent<MovableControl>().SetNeutral();
				col.GetComponent<Light>().enabled = false;
			}
		}
	}
}
