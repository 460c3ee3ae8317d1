// Stand-in for the Unity engine, written for this project: the frame loop, scene loads, time, input,
// logging, PlayerPrefs and Resources. Engine is what the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// Physics runs in fixed steps of 0.02 s. A frame is 0.02 s of real time unless the host sets
		// another length, so a frame can hold no fixed step or several, as in the engine.
		public const float fixedStep = 0.02f;
		public static float frameTime = 0.02f;
		internal static bool inFixedStep;

		// What a player would see and hear: logs, sounds, animations, loads and the quit.
		public static Action<string> output = Console.WriteLine;
		// Builds the named scene's objects; Awake runs on them after it returns.
		public static Action<string> sceneBuilder;
		public static bool quit;

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static readonly List<GameObject> destroying = new List<GameObject> ();
		internal static List<Routine> routines = new List<Routine> ();
		internal static string pendingScene;
		internal static double time;
		static double fixedTime;
		static int frameCount;
		static bool building;

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double until;
			public int frame;
		}

		// Takes a host-made object out of the scene: a prefab gets no messages and no search finds it.
		public static void Prefab (GameObject go)
		{
			go.inScene = false;
			objects.Remove (go);
			foreach (Transform child in go.transform.children)
				Prefab (child.gameObject);
		}

		// An object of the scene by tag, else by name, active or not.
		public static GameObject Find (string name) { return GameObject.FindGameObjectWithTag (name) ?? objects.Find (g => g.name == name); }

		// Destroys every root object not kept through loads, builds the named scene and wakes it.
		public static void Load (string scene)
		{
			foreach (GameObject go in objects.Where (g => g.transform.parent == null && !g.keep).ToList ())
				Object.Destroy (go);
			Flush ();
			building = true;
			try { sceneBuilder (scene); } finally { building = false; }
			foreach (GameObject go in objects.Where (g => g.transform.parent == null).ToList ())
				Awaken (go);
			pendingScene = null;
			output ("loaded " + scene);
		}

		internal static void Awaken (GameObject go)
		{
			if (building || !go.inScene || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToList ().Where (c => !c.awoken)) {
				c.awoken = true;
				if (c is MonoBehaviour m) {
					behaviours.Add (m);
					Send (m, "Awake");
				}
			}
			foreach (Transform child in go.transform.children.ToList ())
				Awaken (child.gameObject);
		}

		static bool Live (MonoBehaviour m) { return !m.destroyed && m.gameObject.activeInHierarchy; }

		// Messages are found by name, private or public.
		internal static void Send (Component c, string message, params object[] args)
		{
			MethodInfo method = c.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return;
			try {
				if (method.Invoke (c, method.GetParameters ().Length == 0 ? null : args) is IEnumerator routine)
					((MonoBehaviour)c).StartCoroutine (routine);
			} catch (TargetInvocationException e) {
				// As in the engine, a script's exception is logged and the frame goes on.
				output ("exception in " + c.GetType ().Name + "." + message + ": " + e.InnerException);
			}
		}

		internal static void SendAll (GameObject go, string message, object arg)
		{
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour> ().ToList ())
				Send (m, message, arg);
		}

		static void Call (string message)
		{
			foreach (MonoBehaviour m in behaviours.ToList ())
				if (m.started && m.enabled && Live (m)) Send (m, message);
		}

		static void StartPending ()
		{
			foreach (MonoBehaviour m in behaviours.ToList ()) {
				if (!m.started && m.enabled && Live (m)) {
					m.started = true;
					Send (m, "Start");
				}
			}
		}

		// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled time.
		internal static void Step (Routine r)
		{
			r.frame = frameCount;
			if (!r.body.MoveNext ()) {
				r.owner = null;
				return;
			}
			r.until = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
			if (!routines.Contains (r)) routines.Add (r);
		}

		public static void Frame ()
		{
			frameCount++;
			StartPending ();
			fixedTime += frameTime * Time.timeScale;
			inFixedStep = true;
			while (fixedTime >= fixedStep - 1e-6) {
				fixedTime -= fixedStep;
				Call ("FixedUpdate");
				Physics.Step (fixedStep);
			}
			inFixedStep = false;
			time += Time.deltaTime;
			StartPending ();
			Call ("Update");
			routines.RemoveAll (r => r.owner == null || r.owner.destroyed);
			foreach (Routine r in routines.ToList ())
				if (r.owner != null && Live (r.owner) && r.frame < frameCount && r.until <= time + 1e-6) Step (r);
			Call ("LateUpdate");
			GUI.controls.Clear ();
			Call ("OnGUI");
			GUI.click = null;
			Flush ();
			if (pendingScene != null) Load (pendingScene);
			Input.EndFrame ();
		}

		static void Flush ()
		{
			while (destroying.Count > 0) {
				GameObject go = destroying [0];
				destroying.RemoveAt (0);
				if (!go.destroyed) Kill (go);
			}
			behaviours.RemoveAll (m => m.destroyed);
		}

		static void Kill (GameObject go)
		{
			foreach (Transform child in go.transform.children.ToList ())
				Kill (child.gameObject);
			foreach (Component c in go.components) {
				if (c.awoken && c is MonoBehaviour) Send (c, "OnDestroy");
				c.destroyed = true;
			}
			go.transform.SetParent (null);
			go.destroyed = go.transform.destroyed = true;
			objects.Remove (go);
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		// Inside a fixed step it is the step's length.
		public static float deltaTime { get { return Engine.inFixedStep ? Engine.fixedStep : Engine.frameTime * timeScale; } }
	}

	public static class Application
	{
		// True from the call until the load at the end of that frame is done.
		public static bool isLoadingLevel { get { return Engine.pendingScene != null; } }
		public static void LoadLevel (string name) { Engine.pendingScene = name; }

		public static void Quit ()
		{
			Engine.quit = true;
			Engine.output ("quit");
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Engine.output ("log: " + message); }
	}

	public enum KeyCode { Escape }

	// Buttons and keys share one set of names; Down and Up are true for exactly the frame of the change.
	public static class Input
	{
		static HashSet<string> down = new HashSet<string> (), before = new HashSet<string> ();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static void SetButton (string name, bool pressed) { if (pressed) down.Add (name); else down.Remove (name); }
		public static void SetAxis (string name, float value) { axes [name] = value; }
		internal static void EndFrame () { before = new HashSet<string> (down); }

		public static bool GetButton (string name) { return down.Contains (name); }
		public static bool GetButtonDown (string name) { return down.Contains (name) && !before.Contains (name); }
		public static bool GetButtonUp (string name) { return !down.Contains (name) && before.Contains (name); }
		public static bool GetKeyUp (KeyCode key) { return GetButtonUp (key.ToString ()); }
		public static bool anyKeyDown { get { return down.Any (n => !before.Contains (n)); } }
		public static float GetAxis (string name) { return axes.TryGetValue (name, out float v) ? v : 0; }
	}

	// Kept in a plain text file, one key, tab and value a line, written on every change.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> prefs = new Dictionary<string, string> ();
		static string file;

		public static string path {
			set {
				file = value;
				prefs.Clear ();
				if (File.Exists (file))
					foreach (string[] kv in File.ReadAllLines (file).Select (l => l.Split ('\t')).Where (kv => kv.Length == 2))
						prefs [kv [0]] = kv [1];
			}
		}

		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static int GetInt (string key) { return prefs.TryGetValue (key, out string v) && int.TryParse (v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0; }
		public static float GetFloat (string key) { return prefs.TryGetValue (key, out string v) && float.TryParse (v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0; }
		public static void SetInt (string key, int value) { Set (key, value.ToString (CultureInfo.InvariantCulture)); }
		public static void SetFloat (string key, float value) { Set (key, value.ToString ("R", CultureInfo.InvariantCulture)); }

		static void Set (string key, string value)
		{
			prefs [key] = value;
			if (file != null) File.WriteAllLines (file, prefs.Select (kv => kv.Key + "\t" + kv.Value));
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	// Loads name.txt as a TextAsset and name.wav as an AudioClip from the host's Resources folder.
	public static class Resources
	{
		public static string path = "Resources";

		public static T Load<T> (string name) where T : Object
		{
			string file = Path.Combine (path, name);
			if (typeof(T) == typeof(TextAsset) && File.Exists (file + ".txt"))
				return new TextAsset { name = name, text = File.ReadAllText (file + ".txt") } as T;
			if (typeof(T) != typeof(AudioClip) || !File.Exists (file + ".wav")) return null;
			byte[] wav = File.ReadAllBytes (file + ".wav");
			// The length is the data chunk's size over the header's bytes per second.
			int bytesPerSecond = BitConverter.ToInt32 (wav, 28), at = 12;
			while (at + 8 <= wav.Length && System.Text.Encoding.ASCII.GetString (wav, at, 4) != "data")
				at += 8 + BitConverter.ToInt32 (wav, at + 4);
			float length = at + 8 <= wav.Length ? (float)BitConverter.ToInt32 (wav, at + 4) / bytesPerSecond : 0;
			return new AudioClip { name = name, length = length } as T;
		}
	}
}
