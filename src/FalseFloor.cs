/*
 * Breaks under a grounded player: plays its sound, shows brokenFloor and hides itself at once,
 * then destroys itself after the clip's length so the sound can finish.
 */
using UnityEngine;
using System.Collections;

public class FalseFloor : MonoBehaviour {
	public GameObject brokenFloor;
	void OnTriggerEnter (Collider col){
		if (col.tag == Tag.Player){
			GravityWalker wlk = col.gameObject.GetComponent<GravityWalker>();
			if (wlk.grounded) { StartCoroutine(Change()); }
		}
	}

	IEnumerator Change(){
		GetComponent<AudioSource>().Play();
		brokenFloor.SetActive(true);
		GetComponent<Collider>().enabled=false;
		GetComponent<Renderer>().enabled=false;
		yield return new WaitForSeconds(GetComponent<AudioSource>().clip.length);
		Destroy(transform.gameObject);
	}
}
