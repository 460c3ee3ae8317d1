using UnityEngine;

public class GunActivator : MonoBehaviour {
	public bool activate;

	void OnTriggerEnter(Collider col) {
		if (col.tag == Tag.Player) {
			// The flag is sent on every entry, so one trigger can enable or disable the gun.
			// The tag search finds no gun while none is active, as when it is hidden after a death.
			GameObject gun = GameObject.FindGameObjectWithTag(Tag.Gun);
			if (gun != null) gun.GetComponent<Gun>().GunActivate(activate);
		}
	}
}
