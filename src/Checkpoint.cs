/*
 * Saves a checkpoint once, when an object tagged as the player enters this trigger. It hands
 * GameController the player's pose, the main camera's rotation and the current gravity, then shows
 * a notice on screen for two seconds.
 */
using UnityEngine;
using System.Collections;

public class Checkpoint : MonoBehaviour {
		private bool wasUsed;
		public GUISkin skin;
		private bool announcement;
		
		void Start () {
				announcement = false;
		}
		
		void OnTriggerEnter (Collider col) {
				if (col.tag == Tag.Player && !wasUsed) {
						GameController.instance.SetPosition (col.transform.position, col.transform.rotation, Camera.main.transform.rotation);
						GameController.instance.SaveGravity (Physics.gravity);
						StartCoroutine (Announce());
						// This is set after saving, so entering this trigger again never
						// overwrites the stored spawn.
						wasUsed = true;
				}
		}
		
		IEnumerator Announce () {
				announcement = true;
				yield return new WaitForSeconds (2);
				announcement = false;
		}
		
		void OnGUI () {
				if (announcement) {
						float x = Screen.width / 40f;
						float y = Screen.height / 40f;
						
						skin.box.fontSize = (int)(y);
						GUI.Label (new Rect (15 * x, 19 * y, 10 * x, 2 * y), "Checkpoint saved...", skin.box);
				}
		}
}
