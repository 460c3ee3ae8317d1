/*
 * Toggles the pause through GameController when Escape is released and canPause allows it, and
 * draws the pause menu while paused. The menu offers resume, a return to the last checkpoint
 * through HealthManager, and exit to the "tft_start" scene.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
	public bool isPaused;
	public GUISkin inGameMenu;
	public bool canPause = true;

	void Start(){
		isPaused = false;
	}

	void Update(){
		if (Input.GetKeyUp (KeyCode.Escape) && canPause) {
			isPaused = !isPaused;
			if (isPaused) {
				GameController.instance.GamePause ();
			} else {
				GameController.instance.GameUnpause ();
			}
		}
	}

	void OnGUI(){
		if (isPaused) {
			// Layout uses a 40 by 40 grid of the screen; at 1600 pixels wide one unit is 40, so
			// the box starts at 520 and is 560 wide.
			float defX = Screen.width / 40f;
			float defY = Screen.height / 40f;
			GUI.Box (new Rect (13 * defX, 10 * defY, 14 * defX, 20 * defY), string.Empty, inGameMenu.box);
			inGameMenu.label.fontSize = (int)((1.5f) * defY);
			GUI.Label (new Rect (14 * defX, 11 * defY, 12 * defX, 3 * defY), "Travel Interrupted", inGameMenu.label);

			// Font sizes follow screen height, one grid unit for buttons and 1.5 units for the
			// title.
			inGameMenu.customStyles [0].fontSize = (int)defY;

			if (GUI.Button (new Rect (14 * defX, 15 * defY, 12 * defX, 4 * defY), "Resume Travel", inGameMenu.customStyles [0])) {
				isPaused = false;
				GameController.instance.GameUnpause ();
			}
			// The game is unpaused before the checkpoint return so the respawn sequence runs at
			// normal time.
			if (GUI.Button (new Rect (14 * defX, 20 * defY, 12 * defX, 4 * defY), "Return to Checkpoint", inGameMenu.customStyles [0])) {
				isPaused = false;
				GameController.instance.GameUnpause ();
				FindObjectOfType<HealthManager> ().ReturnToCheckpoint ();
			}
			inGameMenu.customStyles [1].fontSize = (int)defY;
			if (GUI.Button (new Rect (14 * defX, 25 * defY, 12 * defX, 4 * defY), "Exit Travel", inGameMenu.customStyles [1])) {
				isPaused = false;
				Application.LoadLevel ("tft_start");
			}
		}
	}
}
