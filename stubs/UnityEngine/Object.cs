// Stand-in for the Unity engine, written for this project: objects, components and the scene graph.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		// A component is named after its GameObject.
		public string name {
			get { return this is Component c ? c.gameObject.name : objectName; }
			// On a component the name set here is stored but never read, because the getter goes
			// to the GameObject; in Unity, setting a component's name renames its GameObject.
			set { objectName = value; }
		}

		// A destroyed object compares equal to null, as the scripts' null checks expect.
		static bool Gone (Object o) { return (object)o == null || o.destroyed; }
		public static bool operator == (Object a, Object b) { return Gone (a) || Gone (b) ? Gone (a) && Gone (b) : ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !Gone (o); }
		public override bool Equals (object o) { return ReferenceEquals (this, o); }
		public override int GetHashCode () { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this); }

		public static Object Instantiate (Object original)
		{
			// Only a GameObject can be copied here, because a component or any other object fails
			// this cast; Unity's Instantiate also clones components and assets.
			Transform t = ((GameObject)original).transform;
			return Instantiate (original, t.position, t.rotation);
		}

		// Deep-copies a GameObject and its children; references into the copied hierarchy point at
		// the copy's own parts. Awake runs at once.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object> ();
			GameObject copy = Copy ((GameObject)original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object part in map.Values) {
				for (Type t = part.GetType (); part is Component && t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue (part) is Object o && map.TryGetValue (o, out Object mapped))
							f.SetValue (part, mapped);
					}
				}
			}
			Engine.Awaken (copy);
			return copy;
		}

		static GameObject Copy (GameObject go, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject (go.name) { tag = go.tag, activeSelf = go.activeSelf };
			map [go] = copy;
			map [go.transform] = copy.transform;
			copy.transform.SetParent (parent);
			copy.transform.localPosition = go.transform.localPosition;
			copy.transform.localRotation = go.transform.localRotation;
			copy.transform.localScale = go.transform.localScale;
			foreach (Component c in go.components) {
				// MemberwiseClone copies every field, private ones too, and the copy shares arrays
				// and lists with the original; the remap in Instantiate only rewrites fields that
				// hold an Object directly. Unity gives the copy its own serialized arrays and
				// lists and remaps the references inside them.
				var k = (Component)c.MemberwiseClone ();
				k.gameObject = copy;
				k.awoken = false;
				if (k is MonoBehaviour m) m.started = false;
				copy.components.Add (k);
				map [c] = k;
			}
			foreach (Transform child in go.transform.children)
				Copy (child.gameObject, copy.transform, map);
			return copy;
		}

		// Takes effect at the end of the frame, children too.
		public static void Destroy (Object obj) { Engine.destroying.Add ((obj as Component)?.gameObject ?? (GameObject)obj); }

		public static void DontDestroyOnLoad (Object target) { ((target as Component)?.gameObject ?? (GameObject)target).keep = true; }

		public static Object[] FindObjectsOfType (Type type)
		{
			Component[] found = Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).Where (type.IsInstanceOfType).ToArray ();
			var array = Array.CreateInstance (type, found.Length);
			Array.Copy (found, array, found.Length);
			return (Object[])array;
		}

		public static T[] FindObjectsOfType<T> () where T : Object { return (T[])FindObjectsOfType (typeof(T)); }
		public static T FindObjectOfType<T> () where T : Object { return FindObjectsOfType<T> ().FirstOrDefault (); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelf = true, inScene = true, keep;

		// The host builds scenes with this; an object made outside a scene build is in the scene.
		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			activeSelf = value;
			Engine.Awaken (this);
		}

		// Adds what the type's RequireComponent names first, when missing.
		public T AddComponent<T> () where T : Component
		{
			foreach (RequireComponent r in typeof(T).GetCustomAttributes<RequireComponent> (true)) {
				if (!components.Any (r.type.IsInstanceOfType))
					Add (r.type);
			}
			return (T)Add (typeof(T));
		}

		Component Add (Type type)
		{
			var c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			Engine.Awaken (this);
			return c;
		}

		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }

		public T GetComponentInChildren<T> () where T : Component { return GetComponentsInChildren<T> ().FirstOrDefault (); }

		// This object first, then its active children, depth first.
		public T[] GetComponentsInChildren<T> () where T : Component
		{
			var found = new List<T> (components.OfType<T> ());
			foreach (Transform child in transform.children.Where (c => c.gameObject.activeSelf))
				found.AddRange (child.gameObject.GetComponentsInChildren<T> ());
			return found.ToArray ();
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.objects.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () where T : Component { return gameObject.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () where T : Component { return gameObject.GetComponentsInChildren<T> (); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>
		/// The routine starts even when the object is inactive, where Unity refuses with an error,
		/// and this version returns nothing rather than a Coroutine.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) { Engine.Step (new Engine.Routine { owner = this, body = routine }); }

		public void StopAllCoroutines ()
		{
			foreach (Engine.Routine r in Engine.routines.Where (r => r.owner == this))
				r.owner = null;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent (Type type) { this.type = type; }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		// Setting the parent keeps the world pose.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent (value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParent (Transform value)
		{
			parentTransform?.children.Remove (this);
			parentTransform = value;
			value?.children.Add (this);
		}

		internal Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale (parent.lossyScale, localScale); } }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale (parent.lossyScale, localPosition); }
			set {
				if (parent == null)
					localPosition = value;
				else {
					Vector3 s = parent.lossyScale, p = Quaternion.Inverse (parent.rotation) * (value - parent.position);
					localPosition = new Vector3 (p.x / s.x, p.y / s.y, p.z / s.z);
				}
			}
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection (Vector3 direction) { return Quaternion.Inverse (rotation) * direction; }

		// A direct child by name.
		public Transform FindChild (string name) { return children.FirstOrDefault (c => c.gameObject.name == name); }
	}
}
