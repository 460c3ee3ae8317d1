/*
 * Turns Lestrade's head toward the player while they stay in this trigger, and back to its
 * starting facing once they leave.
 */
using UnityEngine;

public class HeadMovement : MonoBehaviour
{
	public GameObject lestradeHead;
	Vector3 originalPosition;
	Vector3 target;

	void Start(){
		// The rest target is one unit along the head's initial forward, so looking at it restores
		// the starting rotation.
		originalPosition = lestradeHead.transform.position + lestradeHead.transform.forward;
		target = originalPosition;
	}

	void LateUpdate(){
		Quaternion finalR = Quaternion.LookRotation(target - lestradeHead.transform.position);
		// Slerp clamps its factor to 1, so at 60 frames per second or slower the head snaps
		// straight to the target.
		lestradeHead.transform.rotation = Quaternion.Slerp (lestradeHead.transform.rotation, finalR, Time.deltaTime * 60.0f);
	}

	void OnTriggerStay(Collider col){
		if (col.tag == Tag.Player) {
			target = col.transform.position;
		}
	}

	void OnTriggerExit(Collider col){
		if (col.tag == Tag.Player) {
			target = originalPosition;
		}
	}
}
