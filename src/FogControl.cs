/*
 * Turns fog on or off as the player enters, as turnOn asks, and sets the main camera's far clip to
 * 200 with fog or 25 without.
 */
using UnityEngine;

public class FogControl : MonoBehaviour {

	public bool turnOn;

	void OnTriggerEnter(Collider col) {
		if (col.tag == Tag.Player) {
			if (turnOn && !RenderSettings.fog) {
				RenderSettings.fog = true;
				GameObject.FindGameObjectWithTag(Tag.MainCamera).GetComponent<Camera>().farClipPlane = 200;
			}
			if (!turnOn && RenderSettings.fog) {
				RenderSettings.fog = false;
				GameObject.FindGameObjectWithTag(Tag.MainCamera).GetComponent<Camera>().farClipPlane = 25;
			}
		}
	}
}
