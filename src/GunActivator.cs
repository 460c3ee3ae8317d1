using UnityEngine;

public class GunActivator : MonoBehaviour {
	public bool activate;

	void OnTriggerEnter(Collider col) {
		if (col.tag == Tag.Player) {
			// The flag is sent on every entry, so one trigger can enable or disable the gun.
			GameObject.FindGameObjectWithTag(Tag.Gun).GetComponent<Gun>().GunActivate(activate);
		}
	}
}
