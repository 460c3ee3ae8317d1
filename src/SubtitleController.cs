/*
 * A static instance shows one subtitle at a time: ShowText restarts the timer, Update advances it,
 * and OnGUI draws the text centred until it reaches the duration.
 */
using UnityEngine;

public class SubtitleController : MonoBehaviour {

	public static SubtitleController instance;
	public GUISkin subSkin;
	bool showing;
	string subtitle;
	float length;
	float cooldown;

	void Awake()
	{
		instance = this;
	}
	public void ShowText(string text, float duration) {
		cooldown = 0f;
		showing = true;
		subtitle = text;
		length = duration;
	}

	void Update() {
		if (showing) {
			cooldown += Time.deltaTime;
		}
	}


	void OnGUI() {
		if (showing) {
			int h = Screen.height / 40;
			subSkin.label.fontSize = h;

			Rect labelRect = GUILayoutUtility.GetRect(new GUIContent(subtitle), subSkin.label);
			// Font is 1/40 of screen height and the label's bottom sits at 38 of those units; for
			// example, 1080 gives 27 and 1026.
			labelRect.y = 38 * h - labelRect.height;
			labelRect.x = (Screen.width - labelRect.width)/2f;
			GUI.Label(labelRect, subtitle, subSkin.label);

			if (cooldown >= length) {
				showing = false;
			}
		}
	}

	public void HideText() {
		showing = false;
	}
}
