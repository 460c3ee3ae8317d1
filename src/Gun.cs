using UnityEngine;

/// <summary>
/// The puzzle gun, beside YellowGun on the gun prefab: which colours the level unlocked and whether
/// it may shoot at all.
/// </summary>
public class Gun : MonoBehaviour {

	[HideInInspector] public bool canShoot = true;
	public bool greenAvail;
	public bool yellowAvail;
	public bool redAvail;

	void Awake () {
		// The gun travels with the player through scene loads.
		DontDestroyOnLoad (gameObject);
	}

	void Start () {
		// Yellow spheres only where the level unlocked yellow.
		GetComponent<YellowGun> ().canShoot = yellowAvail;

		// The gun hangs under the gun camera with its own local pose, so it follows the view.
		Vector3 pos = transform.localPosition;
		Quaternion rot = transform.localRotation;
		transform.parent = GameObject.FindGameObjectWithTag (Tag.GunCamera).transform;
		transform.localPosition = pos;
		transform.localRotation = rot;
	}

	public void GunActivate (bool activate) {
		canShoot = activate;
		foreach (Renderer r in GetComponentsInChildren<Renderer> ()) {
			r.enabled = activate;
		}
	}

	public void ResetGun () {
		// Takes the yellow sphere away and gives the player gravity back.
		GetComponent<YellowGun> ().OnSwitch ();
	}
}
