// Stand-in for the Unity engine, written for this project: immediate-mode GUI, screen, cursor and
// quality settings. Every control drawn in a frame is recorded for the host, and a click the host
// posts is taken by the first control drawn that frame whose rect holds it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
		public float fixedWidth, fixedHeight;
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle (), label = new GUIStyle (), button = new GUIStyle (), toggle = new GUIStyle ();
		public GUIStyle horizontalSlider = new GUIStyle (), horizontalSliderThumb = new GUIStyle ();
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public class GUIContent
	{
		public string text;
		public GUIContent (string text) { this.text = text; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public enum ScaleMode { ScaleToFit }

	public struct Resolution
	{
		public int width, height;
	}

	public static class GUI
	{
		public struct Control
		{
			public string kind, text, value;
			public Rect rect;
		}

		// What the last frame drew, in screen pixels.
		public static readonly List<Control> controls = new List<Control> ();
		internal static Vector2? click;
		static Vector2 offset;
		static Rect? view;

		public static void Click (Vector2 point) { click = point; }

		static Rect Record (string kind, Rect r, string text, object value)
		{
			r.x += offset.x;
			r.y += offset.y;
			controls.Add (new Control { kind = kind, text = text, value = value?.ToString (), rect = r });
			return r;
		}

		static bool Take (Rect r)
		{
			if (!(click is Vector2 p) || !r.Contains (p) || (view is Rect v && !v.Contains (p))) return false;
			click = null;
			return true;
		}

		public static void Label (Rect position, string text, GUIStyle style) { Record ("label", position, text, null); }
		public static void Label (Rect position, Texture image, GUIStyle style) { Record ("label", position, image?.name, null); }
		public static void Box (Rect position, string text, GUIStyle style) { Record ("box", position, text, null); }
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode) { Record ("texture", position, image?.name, null); }

		public static bool Button (Rect position, string text, GUIStyle style) { return Take (Record ("button", position, text, null)); }

		public static bool Toggle (Rect position, bool value, string text, GUIStyle style)
		{
			return Take (Record ("toggle", position, text, value)) ? !value : value;
		}

		// A click sets the value at that point of the range.
		public static float HorizontalSlider (Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			Rect r = Record ("slider", position, null, value);
			Vector2 p = click ?? Vector2.zero;
			return Take (r) ? leftValue + (p.x - r.x) / r.width * (rightValue - leftValue) : value;
		}

		// Controls inside are placed from the view's corner, less the scroll, and clicked only within it.
		public static Vector2 BeginScrollView (Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Record ("scrollview", position, null, null);
			offset = new Vector2 (position.x - scrollPosition.x, position.y - scrollPosition.y);
			view = position;
			return scrollPosition;
		}

		public static void EndScrollView ()
		{
			offset = Vector2.zero;
			view = null;
		}
	}

	public static class GUILayoutUtility
	{
		// Sized from the text's length and the font size.
		public static Rect GetRect (GUIContent content, GUIStyle style) { return new Rect (0, 0, content.text.Length * style.fontSize * 0.5f, style.fontSize * 1.5f); }
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool fullScreen;
		public static Resolution[] resolutions = new Resolution[0];

		public static void SetResolution (int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class QualitySettings
	{
		public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = 3;

		public static void SetQualityLevel (int index, bool applyExpensiveChanges) { level = index; }
		public static int GetQualityLevel () { return level; }
	}
}
