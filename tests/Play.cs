using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one global state, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Starts the example as a player would, on a PlayerPrefs file of the test's own, at the menu.
public abstract class Play : IDisposable {
	protected readonly List<string> heard = new List<string> ();
	protected readonly string prefs = Path.GetTempFileName ();

	protected Play () {
		File.Delete (prefs);
		Engine.output = heard.Add;
		Engine.quit = false;
		Engine.frameTime = 0.02f;
		RenderSettings.fog = false;
		AudioListener.volume = 1;
		Program.Start (prefs);
		Run ("wait 0.1");
	}

	protected static void Run (params string[] lines) {
		foreach (string line in lines) Assert.Equal ("", Program.Run (line));
	}

	protected static Transform Find (string name) { return Engine.Find (name).transform; }
	protected static T Get<T> (string name) where T : Component { return Engine.Find (name).GetComponent<T> (); }

	// Unlocks chapter k and loads it from Load Travel, as the menu lists it.
	protected void Chapter (int k) {
		PlayerPrefs.SetInt (Scenes.chapters [k], 1);
		Run ("click 3 20", k < 7 ? "click 21 " + (19 + 2 * k) : "click 30 " + (5 + 2 * k), "wait 0.1");
	}

	// Puts the player at x, z of the current chapter, standing on the floor.
	protected void Place (float x, float z) {
		Find ("Player").position = new Vector3 (x, 1, z + Find ("LevelTransition").position.z - Scenes.length + 1);
		Run ("wait 0.1");
	}

	protected string Labels () { return string.Join ("|", GUI.controls.ConvertAll (c => c.text)); }

	public void Dispose () { File.Delete (prefs); }
}
