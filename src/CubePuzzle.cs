using UnityEngine;

public class CubePuzzle : MonoBehaviour {

	Vector3 originPos;
	Quaternion originRot;

	void Start () {
		originPos = transform.position;
		originRot = transform.rotation;
	}

	public void RestoreOriginalPosition () {
		transform.position = originPos;
		transform.rotation = originRot;
		// The receptors under the puzzle turn back to yellow; nothing else restores them.
		foreach (CubePuzzleReceptor r in GetComponentsInChildren<CubePuzzleReceptor> ()) {
			r.Restore ();
		}
	}
}
