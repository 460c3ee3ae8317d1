/*
 * Locks the player in place, hides the puzzle gun and plays a scripted exchange from cutsceneLog,
 * voicing each line through the actor's AudioSource and face animation, with subtitles if the
 * "subtitles" preference is 1. When that log ends, the player takes the pose of the "cut_walker"
 * child and gets control back. The "cut_walker" and "cut_gun" children are then destroyed, and
 * dialogueLog plays while the player can move. In dialogueLog, Walker's lines come from the
 * player's own AudioSource. Both logs are flattened into one array and read three fields at a
 * time: actor, clip name, subtitle.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class EncounterCutscene : MonoBehaviour
{

	public TextAsset cutsceneLog, dialogueLog;
	string[] fileLines;
	public GameObject lestradeHeadMovement;
	GameObject player, playerCamera, puzzleGun;

	public AudioSource walkerAS, lestradeAS;
	public Animation walkerFace, lestradeFace;

	// Use this for initialization
	void Start () {
		// The gun is found while still active and its reference is kept, because a tag search does
		// not return inactive objects and ReactivatePlayer must turn it back on.
		playerCamera = GameObject.FindGameObjectWithTag (Tag.MainCamera);
		player = GameObject.FindGameObjectWithTag (Tag.Player);
		puzzleGun = GameObject.FindGameObjectWithTag (Tag.Gun);

		player.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		player.GetComponent<GravityWalker> ().enabled = false;
		playerCamera.GetComponent<MouseLook> ().canZoom = false;
		playerCamera.GetComponent<PauseMenu> ().canPause = false;
		puzzleGun.SetActive (false);

		StartCoroutine (CutsceneExecution ());
	}

	/// <summary>
	/// Splitting on both '\n' and '\t' turns rows of tab-separated fields into one flat array, so
	/// "Walker\tline01\tHello" becomes three entries in a row.
	/// </summary>
	void LogBreakdown(TextAsset myText){
		var delimiters = new char[] { '\n', '\t' };
		fileLines = myText.text.Split (delimiters);
	}

	IEnumerator CutsceneExecution(){
		LogBreakdown (cutsceneLog);

		bool subs = false;
		if (PlayerPrefs.GetInt ("subtitles") == 1)
			subs = true;

		// The stride of 3 assumes every row, a "Wait" row included, holds exactly three fields;
		// for "Wait" the second field is the pause in seconds.
		for (int i = 0; i < fileLines.Length; i += 3) {
			string actor = fileLines [i];
			if (actor != "Wait") {
				string fileName = fileLines [i + 1];
				string subtitle = fileLines [i + 2];
				AudioClip line = Resources.Load<AudioClip> (fileName);
				switch (actor) {
				case "Walker":
					walkerAS.clip = line;
					walkerAS.Play ();
					// The face animation is looked up by the clip name plus "Sync", so clip
					// "line01" plays animation "line01Sync".
					walkerFace.Play (fileName + "Sync");
					break;
				case "Lestrade":
					lestradeAS.clip = line;
					lestradeAS.Play ();
					lestradeFace.Play (fileName + "Sync");
					break;
				}
				if (subs)
					SubtitleController.instance.ShowText (subtitle, line.length);
				// Waiting the clip's full length makes each line finish before the next starts.
				yield return new WaitForSeconds (line.length);
			} else {
				// Invariant culture makes "1.5" parse with a dot as decimal separator whatever the
				// machine's locale.
				float wait = float.Parse (fileLines [i + 1], CultureInfo.InvariantCulture.NumberFormat);
				yield return new WaitForSeconds (wait);
			}
		}

		LogBreakdown (dialogueLog);
		GameObject walker = transform.FindChild ("cut_walker").gameObject;
		// The player is moved onto the cutscene figure's pose before that figure is destroyed, so
		// control resumes exactly where it stood.
		player.transform.position = walker.transform.position;
		player.transform.rotation = walker.transform.rotation;
		ReactivatePlayer ();
		Destroy (walker.gameObject);
		Destroy (transform.FindChild ("cut_gun").gameObject);
		for (int i = 0; i < fileLines.Length; i += 3) {
			string actor = fileLines [i];
			if (actor != "Wait") {
				string fileName = fileLines [i + 1];
				string subtitle = fileLines [i + 2];
				AudioClip line = Resources.Load<AudioClip> (fileName);
				switch (actor) {
				case "Walker":
					// During this dialogue Walker speaks from the player's AudioSource, and no
					// face animation is played for him.
					player.GetComponent<AudioSource> ().clip = line;
					player.GetComponent<AudioSource> ().Play ();
					break;
				case "Lestrade":
					lestradeAS.clip = line;
					lestradeAS.Play ();
					lestradeFace.Play (fileName + "Sync");
					break;
				}
				if (subs)
					SubtitleController.instance.ShowText (subtitle, line.length);
				yield return new WaitForSeconds (line.length);
			} else {
				float wait = float.Parse (fileLines [i + 1], CultureInfo.InvariantCulture.NumberFormat);
				yield return new WaitForSeconds (wait);
			}
		}
	}

	/// <summary>
	/// Undoes the lockdown from Start and also turns on Lestrade's HeadMovement; velocity is zeroed
	/// again so the player does not resume with leftover motion.
	/// </summary>
	void ReactivatePlayer(){
		lestradeHeadMovement.GetComponent<HeadMovement> ().enabled = true;
		player.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		player.GetComponent<GravityWalker> ().enabled = true;
		playerCamera.GetComponent<MouseLook> ().canZoom = true;
		playerCamera.GetComponent<PauseMenu> ().canPause = true;
		puzzleGun.SetActive (true);
	}
}
