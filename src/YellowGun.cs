/*
 * Drives a yellow sphere through three stages. The first Fire1 press shoots it, a second press
 * freezes it and records the aim point at its depth, and releasing Fire1 sizes it from how far the
 * aim moved and turns it into a trigger. Fire2, a timeout while it flies, or OnSwitch destroy the
 * sphere and clear the flags. The player's GravityWalker is held still while the sphere is being
 * sized and gets its gravity back whenever the sphere is removed.
 */
using UnityEngine;

public class YellowGun : MonoBehaviour {
	
	public float sphereSpeed = 3.0f;
	public float sphereDuration = 10.0f;
	public Transform sphereOrigin;
	public GameObject yellowSphere;
	public GameObject sparks;
	
	[HideInInspector] public bool canShoot = true;
	
	private GravityWalker walker;
	private GameObject yS;
	/// <summary>
	/// sphereRelease means a sphere is flying or frozen, sphereSet that it is frozen and being
	/// sized, and sphereRes that it has been placed as a trigger.
	/// </summary>
	private bool sphereRelease = false;
	private bool sphereSet = false;
	private bool sphereRes = false;
	private float sphereDistance = 0.0f;
	private Vector3 radiusStart;
	private Vector3 radiusEnd;
	private float cooldown = 0.0f; 
	
	void Start () {
		walker = GameObject.FindGameObjectWithTag(Tag.Player).GetComponent<GravityWalker>();
	}
	
	void Update () {
		
		if(GetComponent<Gun>().canShoot && canShoot) {
			// sphere shot / drop
			if(Input.GetButtonDown("Fire1")) {
				if(sphereRelease == false) {
					// A new shot replaces a placed sphere, and the player's gravity is restored
					// first.
					if(sphereRes == true) {
						Destroy(yS.gameObject);
						sphereRelease = false;
						sphereSet = false;
						sphereRes = false;
				
						walker.useGravity = true;
					}
					
					yS = Instantiate(yellowSphere, sphereOrigin.position, sphereOrigin.rotation) as GameObject;
					// The player's current speed is added, so a sphere fired at rest leaves at
					// sphereSpeed, which is 3 by default.
					yS.GetComponent<Rigidbody>().velocity = yS.transform.forward * (sphereSpeed + walker.GetComponent<Rigidbody>().velocity.magnitude);
					sphereRelease = true;
				}
				else if(sphereSet == false) {
					walker.canMove = false;
					yS.GetComponent<Rigidbody>().velocity = Vector3.zero;
					// The frozen sphere's distance sets the aim-ray length, so radiusStart is the
					// aimed point at the sphere's depth.
					sphereDistance = Vector3.Distance(yS.transform.position, transform.position);
					var ray = new Ray(transform.position, transform.forward);
					radiusStart = ray.origin + ray.direction * sphereDistance;
					sphereSet = true;
				}
				
				cooldown = 0.0f;
			}
			
			// sphere set
			if(Input.GetButtonUp("Fire1") && sphereRelease == true && sphereSet == true && sphereRes == false) {
				walker.canMove = true;
				
				var ray2 = new Ray(transform.position, transform.forward);
				radiusEnd = ray2.origin + ray2.direction * sphereDistance;
				
				// A 3-unit aim drag is clamped to radius 2, which gives scale 4 (the diameter) and
				// light range 4.
				float radius = Mathf.Clamp(Vector3.Distance(radiusEnd, radiusStart), 0.5f, 2.0f);
				
				yS.transform.localScale = 2.0f * radius * Vector3.one;
				yS.GetComponent<Light>().range = 2.0f + radius;
				
				yS.tag = Tag.SphereSet;
				yS.GetComponent<ParticleSystem>().Stop();
				yS.GetComponent<SphereCollider>().isTrigger = true;
				
				sphereRelease = false;
				sphereSet = false;
				sphereRes = true;
			}
			
			// sphere restore
			if(Input.GetButtonDown("Fire2")) {
				if(yS != null) {
					Instantiate(sparks, yS.transform.position, yS.transform.rotation);
					Destroy(yS.gameObject);
				}
				
				sphereRelease = false;
				sphereSet = false;
				sphereRes = false;

				walker.useGravity = true;
				// A sphere stopped but not yet set held the player still.
				walker.canMove = true;
				
				cooldown = 0.0f;
			}
			
			// A flying sphere expires after sphereDuration seconds, 10 by default. Each Fire1 or
			// Fire2 press restarts the timer.
			if(sphereRelease == true && sphereSet == false) {
				cooldown += Time.deltaTime;
				
				if(cooldown >= sphereDuration) {
					cooldown = 0.0f;
					OnSwitch();
				}
			}
		}
	}
	
	public void OnSwitch() {
		if(yS != null) {
			Instantiate(sparks, yS.transform.position, yS.transform.rotation);
			Destroy(yS.gameObject);
		}
		
		sphereRelease = false;
		sphereSet = false;
		sphereRes = false;
		
		walker = GameObject.FindGameObjectWithTag(Tag.Player).GetComponent<GravityWalker>();
		walker.useGravity = true;
		walker.canMove = true;
	}
}
