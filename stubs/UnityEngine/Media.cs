// Stand-in for the Unity engine, written for this project: sound, animation and what a renderer would
// show, kept as state. Each sound and animation started is reported to the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		float level = 1f;
		double playedAt = double.MinValue;

		// Volume is clamped to 0..1.
		public float volume { get { return level; } set { level = Mathf.Clamp01 (value); } }

		// True until the clip's length has passed in game time.
		public bool isPlaying { get { return clip != null && Engine.time - playedAt < clip.length; } }

		public void Play ()
		{
			playedAt = Engine.time;
			Engine.output ("sound: " + gameObject.name + " " + clip?.name);
		}

		public void Stop () { playedAt = double.MinValue; }

		public void PlayOneShot (AudioClip shot) { Engine.output ("sound: " + gameObject.name + " " + shot?.name); }
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1f;
	}

	public class Animation : Behaviour
	{
		readonly List<KeyValuePair<string, float>> clips = new List<KeyValuePair<string, float>> ();
		float length;
		double playedAt = double.MinValue;

		public void AddClip (string name, float clipLength) { clips.Add (new KeyValuePair<string, float> (name, clipLength)); }

		public bool isPlaying { get { return Engine.time - playedAt < length; } }

		public bool Play () { return clips.Count > 0 && Play (clips [0].Key); }

		// An unknown name plays nothing.
		public bool Play (string name)
		{
			int i = clips.FindIndex (c => c.Key == name);
			if (i < 0) return false;
			length = clips [i].Value;
			playedAt = Engine.time;
			Engine.output ("animation: " + gameObject.name + " " + name);
			return true;
		}
	}

	public class Material : Object
	{
		public Color color;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material () };
		public Material material { get { return materials [0]; } set { materials [0] = value; } }
	}

	public class Light : Behaviour
	{
		public Color color;
		public float range = 10f;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying = true;
		public void Stop () { isPlaying = false; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, farClipPlane = 1000f;

		// The first enabled camera tagged MainCamera.
		public static Camera main {
			get {
				GameObject go = Engine.objects.Find (g => g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera> () && g.GetComponent<Camera> ().enabled);
				return go == null ? null : go.GetComponent<Camera> ();
			}
		}
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color ambientLight;
	}
}

namespace UnityEngine.Audio
{
	// Only exposed parameters can be read or set.
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> exposed = new Dictionary<string, float> ();

		public AudioMixer (params string[] parameters)
		{
			foreach (string p in parameters)
				exposed [p] = 0f;
		}

		public bool GetFloat (string name, out float value) { return exposed.TryGetValue (name, out value); }

		public bool SetFloat (string name, float value)
		{
			if (!exposed.ContainsKey (name)) return false;
			exposed [name] = value;
			return true;
		}
	}
}
