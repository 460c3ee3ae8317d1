/*
 * When the player enters this trigger, spawns the cutscene prefab here and destroys both the
 * standing Lestrade and the trigger itself.
 */
using UnityEngine;

public class EncounterCutsceneInitiator : MonoBehaviour
{
	public GameObject cutsceneObjects;
	public GameObject lestrade;

	void OnTriggerEnter(Collider col){
		if (col.tag == Tag.Player) {
			Instantiate (cutsceneObjects, transform.position, transform.rotation);
			Destroy (lestrade.gameObject);
			Destroy (gameObject);
		}
	}
}
