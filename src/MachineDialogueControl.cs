using UnityEngine;

public class MachineDialogueControl : MonoBehaviour {

	public void OnPlayerDeath () {
		// The player's death cuts the machine off, as it does any dialogue.
		GetComponent<AudioSource> ().Stop ();
		SubtitleController.instance.HideText ();
	}
}
