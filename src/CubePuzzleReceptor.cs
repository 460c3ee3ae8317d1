/*
 * When a movable object enters, turns the second material green and makes the object
 * unconstrained, 2000 in mass and steel; Restore only resets the colour to yellow.
 */
using UnityEngine;

public class CubePuzzleReceptor : MonoBehaviour {

	public PhysicMaterial steel;

	void OnTriggerEnter(Collider col) {
		if (col.tag == Tag.Movable) {
			GetComponent<Renderer>().materials[1].color = Color.green;
			col.attachedRigidbody.constraints = RigidbodyConstraints.None;
			col.attachedRigidbody.mass = 2000;
			col.material = steel;
		}
	}

	public void Restore() {
		GetComponent<Renderer>().materials[1].color = Color.yellow;
	}
}
