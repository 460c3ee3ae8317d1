/*
 * Records a physics object's starting pose and rigidbody constraints, plays an impact sound on
 * hard collisions that are not with the player, and tints its second material and light to show
 * which sphere is affecting it. RestoreOriginalPosition relies on Start having stored the origin
 * values first.
 */
using UnityEngine;

public class MovableControl : MonoBehaviour {
	
	public Color neutral;
	public Color green;
	public Color yellow;
	
	public AudioSource sound;
	
	[HideInInspector] public bool canMove = true;
	[HideInInspector] public Vector3 originPos;
	[HideInInspector] public Quaternion originRot;
	[HideInInspector] public RigidbodyConstraints originConst;
	
	void Start () {
		originPos = transform.position;
		originRot = transform.rotation;
		originConst = GetComponent<Rigidbody>().constraints;
	}
	
	void OnCollisionEnter(Collision c) {
		if(c.collider.tag != Tag.Player && !c.collider.isTrigger) {
			// Impacts slower than 1 unit per second make no sound, and the volume grows with the
			// impact speed.
			if(c.relativeVelocity.magnitude >= 1.0f) {
				// The single sound source is moved and restarted for each contact point, so only
				// the last contact is heard.
				foreach(ContactPoint contact in c.contacts) {
					sound.transform.position = contact.point;
					sound.volume = c.relativeVelocity.magnitude;
					sound.pitch = Random.Range(0.8f, 1.2f);
					sound.Play();
				}
			}
		}
	}
	
	public void RestoreOriginalPosition() {
		transform.position = originPos;
		transform.rotation = originRot;
		GetComponent<Rigidbody>().constraints = originConst;
		// A crate still falling or sliding is stopped, so it stays at its spawn pose.
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		SetNeutral();
	}
	
	public void SetGreen() {
		// Index 1 needs the renderer to have at least two materials. The light keeps this colour,
		// because SetNeutral only resets the material.
		GetComponent<Renderer>().materials[1].color = green;
		GetComponent<Light>().color = green;
	}
	
	public void SetYellow() {
		GetComponent<Renderer>().materials[1].color = yellow;
		GetComponent<Light>().color = yellow;
	}
	
	public void SetNeutral() {
		GetComponent<Renderer>().materials[1].color = neutral;
	}
}
