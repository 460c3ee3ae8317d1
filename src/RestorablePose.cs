using UnityEngine;

/// <summary>
/// Keeps the pose an object had at the scene's start, which GameController.Respawn puts back.
/// </summary>
public class RestorablePose : MonoBehaviour {

	Vector3 originPos;
	Quaternion originRot;

	protected void Start () {
		originPos = transform.position;
		originRot = transform.rotation;
	}

	public virtual void RestoreOriginalPosition () {
		transform.position = originPos;
		transform.rotation = originRot;
	}
}
