/*
 * Plays the opening scene: sound starts muted behind a black plane, and after 3 seconds a crowd
 * sound plays while picture and volume fade in over fadeTime. After 14 more seconds the opening
 * animation plays. After 9 more it asks GameController to spawn the player and destroys itself.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (SubtitleController))]
public class OpeningCutscene : MonoBehaviour
{
	public GameObject playerPrefab;
	GameObject fadeOutPlane;
	bool fadingIn;
	float fadeTime = 10.0f;
	/// <summary>
	/// fadeRatio counts down from 10; value is fadeRatio / fadeTime, so 4 seconds in the plane's
	/// alpha is 0.6 and volume 0.4.
	/// </summary>
	float fadeRatio = 10.0f;
	public AudioClip crowd;
	public GameObject[] BGSounds;
	string[] fileLines;

	void Start ()
	{
		AudioListener.volume = 0f;
		foreach (GameObject BGSound in BGSounds) {
			BGSound.SetActive (true);
		}
		GameController.instance.isCutscenePlaying = true;
		GetComponent<Camera> ().fieldOfView = PlayerPrefs.GetFloat ("fov");
		fadeOutPlane = transform.FindChild ("FadeOutPlane").gameObject;
		fadeOutPlane.GetComponent<Renderer> ().material.color = new Color (0, 0, 0, 1);
		StartCoroutine (Execution ());
	}

	void Update ()
	{
		if (fadingIn) {
			fadeRatio -= Time.deltaTime;
			// Near zero the plane is made fully clear and fading stops.
			if (fadeRatio >= 0.0001f) {
				float newRatio = fadeRatio / fadeTime;
				float value = Mathf.Lerp (0, 1, newRatio);
				AudioListener.volume = 1.0f - value;
				fadeOutPlane.GetComponent<Renderer> ().material.color = new Color (0, 0, 0, value);
			} else {
				fadeOutPlane.GetComponent<Renderer> ().material.color = new Color (0, 0, 0, 0);
				fadingIn = false;
			}
		}
	}

	IEnumerator Execution(){
		yield return new WaitForSeconds (3f);
		GetComponent<AudioSource> ().PlayOneShot (crowd);
		fadingIn = true;

		yield return new WaitForSeconds (14f);

		GetComponent<Animation> ().Play ("animation_opening");

		yield return new WaitForSeconds (9f);
		GameController.instance.SpawnPlayer ();
		Destroy (gameObject);
	}
}
