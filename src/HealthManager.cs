/*
 * Handles the player's death and respawn. Death turns the walker into a free-tumbling rigidbody,
 * disables movement, footsteps and mouse look, tints the light red and tells every DialogueEvent
 * and any MachineDialogueControl. It also swaps the gun for a dummy copy thrown forward. While
 * dead, any key starts RespawnPlayer; the Checkpoint button or ReturnToCheckpoint starts it at any
 * time. RespawnPlayer calls Life halfway through a five-second sequence, and Life restores
 * control, calls GameController's Respawn and brings the gun back.
 */
using UnityEngine;
using System.Collections;

public class HealthManager : MonoBehaviour
{
	public GameObject dummyGun;
	public GameObject respParticles;
	GameObject dG;
	GameObject gun;
	bool isDead;
	bool isRespawning;

	void Start(){
		isDead = false;
		// The gun reference is kept even after the gun is deactivated, and is searched for again
		// only when it is null.
		gun = GameObject.FindGameObjectWithTag (Tag.Gun);
	}

	void Update(){
		if (isDead) {
			// Presses during the first 2.5 seconds of respawn, before Life clears isDead, reach
			// RespawnPlayer but stop at its isRespawning check.
			if (Input.anyKeyDown) {
				StartCoroutine (RespawnPlayer ());
			}
		}

		if (Input.GetButtonDown ("Checkpoint")) {
			if (gun==null){
				gun = GameObject.FindGameObjectWithTag (Tag.Gun);
			}
			ReturnToCheckpoint ();
		}
	}

	public void Death(){
		// Repeated calls do nothing until Life resets isDead.
		if (!isDead) {

			RenderSettings.ambientLight = Color.red;
			if (gun == null){
				gun = GameObject.FindGameObjectWithTag (Tag.Gun);
			}

			isDead = true;
			GetComponent<GravityWalker> ().enabled = false;
			transform.FindChild ("Footsteps").gameObject.GetComponent<FootstepManager> ().enabled = false;
			// Rigidbody gravity is switched on because GravityWalker, which applies its own
			// gravity, is now disabled; free rotation with angular drag 0.9 lets the body topple.
			GetComponent<Rigidbody> ().useGravity = true;
			GetComponent<Rigidbody> ().freezeRotation = false;
			GetComponent<Rigidbody> ().angularDrag = 0.9f;
			GameObject.FindGameObjectWithTag (Tag.MainCamera).GetComponent<MouseLook> ().enabled = false;
			Debug.Log ("This guy is dead: " + PlayerPrefs.GetInt ("respawnCounter").ToString ());
			DialogueEvent[] DEs = FindObjectsOfType<DialogueEvent> ();

			foreach (DialogueEvent de in DEs) {
				de.OnPlayerDeath ();
			}

			MachineDialogueControl mdcs = FindObjectOfType<MachineDialogueControl>();
			if (mdcs!=null){
				mdcs.OnPlayerDeath();
			}

			

			// The real gun is reset and hidden, and a dummy copy is spawned at its pose and thrown
			// forward at 5 units per second.
			if (gun != null) {
				gun.GetComponent<Gun> ().ResetGun ();
				gun.SetActive (false);
				dG = (GameObject)Instantiate (dummyGun, gun.transform.position, gun.transform.rotation);
				dG.GetComponent<Rigidbody> ().velocity = transform.forward.normalized * 5.0f;
			}


		}
	}



	public void Life(){
		GetComponent<GravityWalker> ().enabled = true;
		transform.FindChild ("Footsteps").gameObject.GetComponent<FootstepManager> ().enabled = true;
		// Reverses Death's rigidbody settings, returning gravity and rotation to GravityWalker's
		// control.
		GetComponent<Rigidbody> ().useGravity = false;
		GetComponent<Rigidbody> ().freezeRotation = true;
		GetComponent<Rigidbody> ().angularDrag = 0.01f;
		GameController.instance.Respawn ();
		Debug.Log ("This guy is alive. :)");

		if (gun != null) {
			gun.SetActive (true);
			gun.GetComponent<Gun> ().ResetGun ();
			if (dG != null) {
				Destroy (dG.gameObject);
			}
		}
		isDead = false;
	}

	IEnumerator RespawnPlayer(){
		// One sequence at a time: presses while one runs start no other.
		if (isRespawning) yield break;
		isRespawning = true;
		RenderSettings.ambientLight = new Color32 (49, 150, 150, 255);
		GameObject walker = GameObject.FindGameObjectWithTag (Tag.Player);

		GameObject p = (GameObject)Instantiate (respParticles, Camera.main.transform.position + 1.3f * Camera.main.transform.forward.normalized, Camera.main.transform.rotation);
		Camera.main.gameObject.GetComponent<PauseMenu> ().canPause = false;
		// The gun's shooting state is saved and restored at the end rather than forced back on.
		bool gunCanShoot = false;

		if (gun != null) {
			gunCanShoot = gun.GetComponent<Gun> ().canShoot;
			gun.GetComponent<Gun> ().ResetGun ();
			gun.GetComponent<Gun> ().canShoot = false;
		}

		// Parenting the particles to the camera keeps them in view while the player moves.
		p.transform.parent = Camera.main.transform;
		GravityWalker gw = walker.GetComponent<GravityWalker> ();
		// Gravity stays off and walking speed is cut for the whole five seconds: 2.5 seconds
		// before Life and 2.5 after.
		gw.useGravity = false;
		gw.isRespawning = true;
		yield return new WaitForSeconds (2.5f);
		Life ();
		yield return new WaitForSeconds (2.5f);
		gw.isRespawning = false;
		gw.useGravity = true;
		if (gun != null) {
			gun.GetComponent<Gun> ().canShoot = gunCanShoot;
		}
		Destroy (p.gameObject);
		Camera.main.gameObject.GetComponent<PauseMenu>().canPause = true;
		// Ends the cyan respawn tint with the normal grey ambient light.
		RenderSettings.ambientLight = new Color32 (49, 49, 51, 255);
		isRespawning = false;
	}

	public void ReturnToCheckpoint(){
		StartCoroutine (RespawnPlayer ());
	}
}
