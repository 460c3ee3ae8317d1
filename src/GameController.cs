/*
 * Keeps the scene's checkpoint state (player pose, camera rotation, gravity) on a static instance,
 * which checkpoints write through SetPosition and SaveGravity. Respawn reads that state back: it
 * restores gravity, moves the tagged player, resets each movable, switch, door and cube puzzle it
 * finds, then unpauses. SpawnPlayer finds or creates the player and seeds the checkpoint with the
 * spawn point. When a gun is allowed and none is tagged, it also creates one whose colours follow
 * gunLevel. GamePause and GameUnpause freeze and thaw time, audio, cursor and mouse look, and
 * carry the gun's shooting state across the pair.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
		
		/// <summary>
		/// This is assigned in Awake, so the last controller to wake becomes the shared instance.
		/// </summary>
		public static GameController instance;
		
		public Transform spawnPoint;
		public GameObject playerPrefab;
		public GameObject gunPrefab;
		public Vector3 playerPos;
		public Quaternion playerRot;
		public Quaternion camRot;
		public Vector3 g;
		GameObject player;
		GameObject gun;
		bool gunCouldShoot;

		public bool isGunAvailable;

		public int gunLevel;
		
		public bool isCutscenePlaying;

		void Awake () {
				instance = this;
				// Seeds the saved gravity with the scene's starting value, so a Respawn before any
				// checkpoint restores that value rather than a zero vector.
				g = Physics.gravity;
		}

		void Start () {
				Cursor.lockState = CursorLockMode.Confined;
				Cursor.visible = false;

				// While a cutscene is flagged, player and gun stay null until SpawnPlayer runs;
				// the pause methods check for that.
				if (!isCutscenePlaying) SpawnPlayer ();
		}
		
		public void PositionPlayer () {
				GameObject _player = GameObject.FindGameObjectWithTag (Tag.Player);
				GameObject _cam = GameObject.FindGameObjectWithTag (Tag.MainCamera);

				_player.transform.position = playerPos;
				_player.transform.rotation = playerRot;
				_cam.GetComponent<MouseLook>().enabled = true;
		}
		
		public void SetPosition (Vector3 p, Quaternion r, Quaternion camR) {
				playerPos = p;
				playerRot = r;
				camRot = camR;
		}

		public void SaveGravity (Vector3 gravity) {
				g = gravity;
		}
		
		public void Respawn () {
				// Restores the gravity saved at the last checkpoint, or the scene's starting
				// gravity if no checkpoint has fired.
				Physics.gravity = g;
				PositionPlayer ();
				
				MovableControl[] movables = FindObjectsOfType (typeof(MovableControl)) as MovableControl[];
				foreach (MovableControl m in movables) {
						m.RestoreOriginalPosition ();
				}

				GravitySwitch[] switches = FindObjectsOfType (typeof(GravitySwitch)) as GravitySwitch[];
				foreach (GravitySwitch s in switches) {
						s.RestoreOriginalPosition ();
				}
				
				DoorController[] doors = FindObjectsOfType (typeof(DoorController)) as DoorController[];
				foreach (DoorController c in doors) {
						c.RestoreOriginalPosition ();
				}
				
				CubePuzzle[] cubes = FindObjectsOfType (typeof(CubePuzzle)) as CubePuzzle[];
				foreach (CubePuzzle c in cubes) {
						c.RestoreOriginalPosition ();
				}
				
				// The gun's canShoot is set from gunCouldShoot here, so it stays false unless a
				// GamePause came before this call.
				this.GameUnpause ();
		}

		public void GamePause () {
				// gun and player are only assigned in SpawnPlayer, so a cutscene before any spawn
				// has neither. The gun's canShoot is kept for GameUnpause.
				if (isGunAvailable && gun != null) {
						gunCouldShoot = gun.GetComponent<Gun> ().canShoot;
						gun.GetComponent<Gun> ().canShoot = false;
				}
				Time.timeScale = 0f;
				if (player != null)
						player.GetComponentInChildren<MouseLook> ().enabled = false;
				Cursor.lockState = CursorLockMode.Confined;
				Cursor.visible = true;
				AudioListener.pause = true;
		}

		public void GameUnpause () {
				Time.timeScale = 1f;
				Cursor.lockState = CursorLockMode.Confined;
				Cursor.visible = false;
				AudioListener.pause = false;
				if (player != null)
						player.GetComponentInChildren<MouseLook> ().enabled = true;

				// Shooting comes back only as GamePause found it, and only once, so a respawn's
				// unpause grants none.
				if (isGunAvailable && gun != null) {
						gun.GetComponent<Gun> ().canShoot = gunCouldShoot;
						gunCouldShoot = false;
				}
		}

		public void SpawnPlayer () {
				player = GameObject.FindGameObjectWithTag (Tag.Player);
				if (player == null)
						player = Instantiate (playerPrefab, spawnPoint.position, spawnPoint.rotation) as GameObject;

				GameObject mainCam = GameObject.FindGameObjectWithTag (Tag.MainCamera);
				// Resets the checkpoint to the spawn point, so a Respawn before any checkpoint
				// returns the player here.
				SetPosition (spawnPoint.position, spawnPoint.rotation, mainCam.transform.rotation);

				gun = GameObject.FindGameObjectWithTag (Tag.Gun);
				// A gun already tagged in the scene keeps its colour flags; only a newly created
				// gun is configured from gunLevel.
				if (gun == null && isGunAvailable) {
						gun = Instantiate (gunPrefab) as GameObject;
						
						Gun gunScript = gun.GetComponent<Gun>();
						gunScript.greenAvail = false;
						gunScript.yellowAvail = false;
						gunScript.redAvail = false;
						
						// For example, gunLevel 2 enables green and yellow only. Any value outside
						// 1 to 3, including 0, enables green and yellow and calls
						// GunActivate(false).
						switch (gunLevel) {
						case 1:
								gunScript.greenAvail = true;
								break;
						case 2:
								gunScript.greenAvail = true;
								gunScript.yellowAvail = true;
								break;
						case 3:
								gunScript.greenAvail = true;
								gunScript.yellowAvail = true;
								gunScript.redAvail = true;
								break;
						default:
								gunScript.greenAvail = true;
								gunScript.yellowAvail = true;
								gunScript.GunActivate(false);
								break;
						}
				}

				// Leaves time, cursor and audio unpaused, but does not touch mouse look or the
				// gun's canShoot.
				Time.timeScale = 1f;
				Cursor.lockState = CursorLockMode.Confined;
				Cursor.visible = false;
				AudioListener.pause = false;
		}
}
