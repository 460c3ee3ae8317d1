using UnityEngine;

public class GravitySwitch : MonoBehaviour {

	Vector3 originPos;
	Quaternion originRot;

	void Start () {
		// The pose at the scene's start is what a respawn puts back.
		originPos = transform.position;
		originRot = transform.rotation;
	}

	public void RestoreOriginalPosition () {
		transform.position = originPos;
		transform.rotation = originRot;
	}
}
