/*
 * Plays a scripted dialogue when the player enters, stepping through the text asset in triples of
 * actor, clip resource name and subtitle, or Wait and seconds. Each spoken line waits for its
 * clip's length and shows a subtitle if enabled, and the object destroys itself at the end;
 * OnPlayerDeath stops playback so a later entry can restart it.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class DialogueEvent : MonoBehaviour {
	public AudioSource speakers;
	private AudioSource player;
	public TextAsset dialogueLog;
	string[] fileLines;
	bool isPlaying;

	void OnTriggerEnter(Collider col) {
		if (col.tag == Tag.Player && !isPlaying) {
			player = col.gameObject.GetComponent<AudioSource>();
			StartCoroutine(PlayDialogue());
		}
	}

	IEnumerator PlayDialogue() {
		isPlaying = true;
		bool subs = false;
		if (PlayerPrefs.GetInt("subtitles") == 1) {
			subs = true;
		}

		char[] delimiter = new char[] {'\n', '\t'};
		fileLines = dialogueLog.text.Split(delimiter);
		// Fields are split on newline or tab, and the step of 3 means a Wait entry also takes
		// three fields.
		for (int i = 0; i < fileLines.Length; i+=3) {
			string actor = fileLines[i];
			if (actor != "Wait") {
				string fileName = fileLines[i + 1];
				string subtitle = fileLines[i + 2];
				AudioClip line = Resources.Load<AudioClip>(fileName);
				switch (actor) {
				case "Walker":
					player.clip = line;
					player.Play();
					break;
				case "Lestrade":
					speakers.clip = line;
					speakers.Play();
					break;
				}
				if (subs) {
					SubtitleController.instance.ShowText(subtitle, line.length);
				}
				yield return new WaitForSeconds(line.length);
			} else {
				float wait = float.Parse(fileLines[i+1], CultureInfo.InvariantCulture.NumberFormat);
				yield return new WaitForSeconds(wait);
			}
		}
		Destroy(gameObject);
	}

	public void OnPlayerDeath() {
		if (isPlaying) {
			StopAllCoroutines();
			player.Stop();
			speakers.Stop();
			isPlaying = false;
			SubtitleController.instance.HideText();
		}
	}
}
