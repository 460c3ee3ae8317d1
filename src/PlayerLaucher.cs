/*
 * While the player touches this object, walking and head bob are off and the player is driven
 * along the camera's view direction flattened onto the contact surface. Both come back when
 * contact ends.
 */
using UnityEngine;

public class PlayerLaucher : MonoBehaviour {
	MouseLook cameraLook;
	GameObject walker;
	public float impulse = 10f;

	void Start() {
		cameraLook = GameObject.FindGameObjectWithTag(Tag.MainCamera).GetComponent<MouseLook>();
		walker = GameObject.FindGameObjectWithTag(Tag.Player);
	}

	void OnCollisionEnter(Collision col) {
		if (col.collider.tag == Tag.Player) {
			walker.GetComponent<GravityWalker>().enabled = false;
			cameraLook.headbob = false;
		}
	}

	void OnCollisionStay(Collision col) {
		if (col.collider.tag == Tag.Player) {

			Vector3 wallNormal = col.contacts[0].normal;
			Vector3 forwardVector = Vector3.ProjectOnPlane(cameraLook.transform.forward, wallNormal).normalized;
			// Keeps the current speed but points it along that direction, then adds impulse×100
			// force on every contact step.
			walker.GetComponent<Rigidbody>().velocity = forwardVector * walker.GetComponent<Rigidbody>().velocity.magnitude;
			walker.GetComponent<Rigidbody>().AddForce(forwardVector * impulse * 100);
		}
	}
	
	void OnCollisionExit(Collision col) {
		if (col.collider.tag == Tag.Player) {
			walker.GetComponent<GravityWalker>().enabled = true;
			cameraLook.headbob = true;
		}
	}
}
