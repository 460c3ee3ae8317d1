/*
 * Toggles the player between climbing and walking when Action is pressed inside this trigger.
 * Starting a climb hides the gun, swaps the footstep clip for climbingSound and moves the player
 * horizontally onto bottom. Stopping restores both and moves the player onto this object's
 * position.
 */
using UnityEngine;

public class ClimbableControl : MonoBehaviour {
	/// <summary>
	/// True only while the player is inside the trigger, so Action presses elsewhere are ignored.
	/// </summary>
	bool ready;
	
	GameObject player;
	GameObject gun;

	public Transform bottom;
	public AudioClip climbingSound;



	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag(Tag.Player);
		gun = GameObject.FindGameObjectWithTag(Tag.Gun);
	}
	
	void OnTriggerEnter(Collider col){
		if (col.tag == Tag.Player){
			ready = true;
		}
	}

	void OnTriggerExit(Collider col){
		if (col.tag == Tag.Player){
			ready = false;
		}
	}

	// Update is called once per frame
	void Update () {
		if (ready && Input.GetButtonDown("Action")){
			FootstepManager step = player.GetComponentInChildren<FootstepManager>();
			bool climbing = player.GetComponent<GravityWalker>().isClimbing;
			if (!climbing){
				player.GetComponent<GravityWalker>().isClimbing = true;
				gun.SetActive(false);
				step.normalFootstep = climbingSound;
				// Only X and Z change; the player's height is kept.
				Vector3 moveTo = new Vector3(bottom.position.x,player.transform.position.y,bottom.position.z);
				player.transform.position = moveTo;
			} else {
				player.GetComponent<GravityWalker>().isClimbing = false;
				gun.SetActive(true);
				// The footstep object's AudioSource clip serves as the walking sound to restore.
				step.normalFootstep = step.GetComponent<AudioSource>().clip;
				Vector3 moveTo = new Vector3(transform.position.x,player.transform.position.y,transform.position.z);
				player.transform.position = moveTo;
			}
		}
	}
}
