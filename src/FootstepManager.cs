/*
 * Plays footstep sounds by distance the player covers while grounded or climbing, scaled by the
 * camera's headbobSpeed. Distance builds up in stepCounter, and a sound plays each time it passes
 * soundTimer, which then moves footstepCooldown further on. With onRail the walker's local
 * position is tracked instead of its world position. SetLocal and SetGlobal reset lastPos to
 * match, so switching modes counts no false jump.
 */
using UnityEngine;

public class FootstepManager : MonoBehaviour
{
	[HideInInspector] public bool inNormal;
	public AudioClip normalFootstep;

	public bool onRail;

	float headbobSpeed;
	float stepCounter;
	[HideInInspector] public Vector3 lastPos;
	GravityWalker walker;

	float soundTimer = 2f;
	public float footstepCooldown = 2f;

	void Start(){
		headbobSpeed = GameObject.FindGameObjectWithTag (Tag.MainCamera).GetComponent<MouseLook> ().headbobSpeed;
		walker = GameObject.FindGameObjectWithTag (Tag.Player).GetComponent<GravityWalker> ();
		lastPos = walker.transform.position;
	}

	void LateUpdate(){
		if (walker.grounded || walker.isClimbing) {
				if (onRail) {
					stepCounter += Vector3.Distance (lastPos, walker.transform.localPosition) * headbobSpeed;
				} else { 
					stepCounter += Vector3.Distance (lastPos, walker.transform.position) * headbobSpeed;
				}
				// With cooldown 2, a counter reaching 2.1 plays a step and sets the next threshold
				// to 4.1.
				if (stepCounter >= soundTimer) {
					soundTimer = stepCounter + footstepCooldown;
					GetComponent<AudioSource> ().PlayOneShot (normalFootstep);
				}
			// lastPos only updates while grounded or climbing, so distance covered in the air is
			// counted at once on landing.
			if (onRail) {
				lastPos = walker.transform.localPosition;
			} else {
				lastPos = walker.transform.position;
			}
		}
	}

	public void SetLocal(){
		lastPos = walker.transform.localPosition;
	}

	public void SetGlobal(){
		lastPos = walker.transform.position;
	}
}
