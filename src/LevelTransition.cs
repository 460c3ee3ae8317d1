/*
 * Ensures a game controller exists, loads nextLevel when the player enters after setting its
 * PlayerPrefs key to 1, and draws a loading image while loading.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class LevelTransition : MonoBehaviour {

	public string nextLevel;
	public GameObject gameCtrl;
	public Texture2D loading;
	GameObject gC;

	void Awake() {
		GetComponent<Collider>().isTrigger = true;
		gC = GameObject.FindGameObjectWithTag(Tag.GameController);

		if (gC == null) {
			gC = (GameObject)Instantiate(gameCtrl, Vector3.zero, Quaternion.identity);
		}
	}

	void OnTriggerEnter(Collider col) {
		if (col.tag == Tag.Player) {
			PlayerPrefs.SetInt(nextLevel, 1);
			Application.LoadLevel(nextLevel);
		}
	}

	void OnGUI() {
		if (Application.isLoadingLevel) {
			int w = Screen.width;
			int h = Screen.height;
			int w5 = w / 5;
			int h5 = h / 5;
			// Bottom-right fifth of the screen; for example, 1920×1080 gives 384×216 at (1536,
			// 864).
			GUI.DrawTexture(new Rect (4*w5, 4*h5, w5, h5), loading, ScaleMode.ScaleToFit);
		}
	}
}
