// The start: it does the engine's part for the scripts. It builds a scene when the stand-in asks for
// one by name, runs the frames and passes on a player's input, one command a line from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program {

	static void Main () {
		Start ("game.prefs");
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			string answer = Run (line);
			if (answer.Length > 0) Console.WriteLine (answer);
		}
	}

	// Screen, PlayerPrefs file and resources as the engine would set them at launch, then the first scene.
	public static void Start (string prefsFile) {
		Screen.resolutions = new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 }, new Resolution { width = 1920, height = 1080 } };
		Screen.SetResolution (1920, 1080, true);
		PlayerPrefs.path = prefsFile;
		Resources.path = Path.Combine (AppContext.BaseDirectory, "Resources");
		Engine.sceneBuilder = Scenes.Build;
		Engine.Load ("tft_start");
	}

	static void Frames (float seconds) {
		for (int i = 0; i < Mathf.RoundToInt (seconds / Engine.frameTime) && !Engine.quit; i++) Engine.Frame ();
	}

	static float Number (string s) { return float.Parse (s, CultureInfo.InvariantCulture); }

	// Runs one command and returns its answer.
	public static string Run (string line) {
		string[] words = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		string rest = string.Join (" ", words.Skip (1));
		try {
			switch (words [0]) {
			case "wait":
				Frames (Number (rest));
				return "";
			case "press":
				// Down for one frame; it comes up on the next.
				Input.SetButton (rest, true);
				Engine.Frame ();
				Input.SetButton (rest, false);
				return "";
			case "hold":
			case "release":
				Input.SetButton (rest, words [0] == "hold");
				return "";
			case "axis":
				Input.SetAxis (string.Join (" ", words.Skip (1).Take (words.Length - 2)), Number (words.Last ()));
				return "";
			case "click":
				// In fortieths of the screen, the grid the menus are laid out on.
				GUI.Click (new Vector2 (Number (words [1]) * Screen.width / 40f, Number (words [2]) * Screen.height / 40f));
				Engine.Frame ();
				return "";
			case "screen":
				return Show ();
			case "where":
				GameObject go = Engine.Find (rest);
				if (go == null) return "no " + rest;
				// The last material carries a state colour, as on crates and the cube receptor.
				Renderer look = go.GetComponent<Renderer> ();
				return rest + " at " + go.transform.position + " rotation " + go.transform.rotation + (go.activeInHierarchy ? " active" : " inactive") + (look == null ? "" : ", colour " + look.materials.Last ().color);
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { }
		return "unknown command: " + line.Trim ();
	}

	static string Show () {
		var text = new StringBuilder ();
		float x = Screen.width / 40f, y = Screen.height / 40f;
		foreach (GUI.Control c in GUI.controls)
			text.AppendLine (string.Format (CultureInfo.InvariantCulture, "{0} \"{1}\"{2} at {3:0.##},{4:0.##} size {5:0.##}x{6:0.##}", c.kind, c.text, c.value == null ? "" : " = " + c.value, c.rect.x / x, c.rect.y / y, c.rect.width / x, c.rect.height / y));
		Camera cam = Camera.main;
		text.AppendLine ("cursor visible " + Cursor.visible + ", lock " + Cursor.lockState);
		text.AppendLine (cam == null ? "no main camera" : "camera fov " + cam.fieldOfView.ToString ("0.#", CultureInfo.InvariantCulture) + ", far clip " + cam.farClipPlane);
		text.AppendLine ("fog " + RenderSettings.fog + ", ambient " + RenderSettings.ambientLight);
		text.AppendLine ("time scale " + Time.timeScale + ", listener paused " + AudioListener.pause + ", volume " + AudioListener.volume.ToString ("0.##", CultureInfo.InvariantCulture));
		text.Append ("quality " + QualitySettings.names [QualitySettings.GetQualityLevel ()] + ", screen " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " full screen" : " windowed"));
		return text.ToString ();
	}
}
