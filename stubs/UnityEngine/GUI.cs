// Stand-in for the Unity engine: immediate-mode GUI that records what it draws and answers taps.
using System.Collections.Generic;

namespace UnityEngine
{
	// One thing OnGUI drew this frame: its kind, its style, text or texture name, where and how turned.
	public class Drawn
	{
		public string kind, name;
		public Rect rect;
		public float angle;
		public override string ToString () { return kind + " " + name + " " + rect + (angle != 0 ? " turned " + angle.ToString ("0") : ""); }
	}

	public static class GUI
	{
		internal static Vector2? click;
		static readonly Stack<Vector2> groups = new Stack<Vector2> ();
		static Vector2 offset;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static void Begin ()
		{
			groups.Clear ();
			offset = new Vector2 ();
			matrix = Matrix4x4.identity;
		}

		static Rect Record (string kind, string name, Rect r)
		{
			Rect at = new Rect (r.x + offset.x, r.y + offset.y, r.width, r.height);
			Engine.drawn.Add (new Drawn { kind = kind, name = name, rect = at, angle = matrix.angle });
			return at;
		}

		// True in the frame whose tap lands in the rect; the first button hit takes the tap.
		public static bool Button (Rect r, string text, GUIStyle style)
		{
			Rect at = Record ("Button", string.IsNullOrEmpty (style.name) ? text : style.name, r);
			if (click.HasValue && at.Contains (click.Value)) {
				click = null;
				return true;
			}
			return false;
		}

		public static void Label (Rect r, string text, GUIStyle style) { Record ("Label", text, r); }
		public static void Label (Rect r, Texture image) { Record ("Label", image == null ? null : image.name, r); }
		public static void DrawTexture (Rect r, Texture image) { Record ("Texture", image == null ? null : image.name, r); }

		public static float HorizontalSlider (Rect r, float value, float min, float max, GUIStyle slider, GUIStyle thumb)
		{
			Rect at = Record ("Slider", value.ToString ("0.00"), r);
			if (click.HasValue && at.Contains (click.Value)) {
				// Jumps the value straight to the tapped point, with no dragging, while Unity's
				// slider also follows a drag of its thumb.
				value = min + (click.Value.x - at.x) / at.width * (max - min);
				click = null;
			}
			return value;
		}

		public static void BeginGroup (Rect r)
		{
			groups.Push (offset);
			offset = new Vector2 (offset.x + r.x, offset.y + r.y);
		}

		public static void EndGroup () { offset = groups.Pop (); }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot (float angle, Vector2 pivot)
		{
			System.Numerics.Vector3 p = new System.Numerics.Vector3 (pivot.x, pivot.y, 0);
			GUI.matrix.m = System.Numerics.Matrix4x4.CreateTranslation (-p) * System.Numerics.Matrix4x4.CreateRotationZ (angle * (float)System.Math.PI / 180) * System.Numerics.Matrix4x4.CreateTranslation (p) * GUI.matrix.m;
		}
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState (), active = new GUIStyleState ();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public float fixedWidth, fixedHeight;
	}

	public class GUISkin : Object
	{
	}

	public class Font : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// Ignores width and height, where Unity makes a texture of that size.
		/// </summary>
		public Texture2D (int width, int height) { }
	}

	// Text on the screen at a viewport position (transform x and y from 0 to 1).
	public class GUIText : Behaviour
	{
		public string text;
		public int fontSize;
		public Rect GetScreenRect ()
		{
			int length = text == null ? 0 : text.Length;
			return new Rect (transform.position.x * Screen.width, transform.position.y * Screen.height, length * fontSize * 0.6f, fontSize);
		}
	}
}
