// Stand-in for the Unity engine: the player loop that a host drives (scenes, frames, the device's
// input), and the engine's static services the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	// The host's side of the stand-in: what Unity's player does around the scripts.
	public static class Engine
	{
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>> ();
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static int loaded = -1, pending = -1;
		static float fixedTime;
		static Vector2? tap, hold;
		static bool ending;
		// Whether the game asked Application.Quit; the host ends after that.
		public static bool quit;
		// What the last frame's OnGUI drew, and what the engine was asked to do outside the game.
		public static readonly List<Drawn> drawn = new List<Drawn> ();
		public static readonly List<string> log = new List<string> ();

		public static void Register (string name, Action build) { scenes.Add (new KeyValuePair<string, Action> (name, build)); }
		public static string loadedScene { get { return loaded < 0 ? null : scenes [loaded].Key; } }
		public static IEnumerable<GameObject> sceneObjects { get { return objects.ToArray (); } }

		internal static int IndexOf (string name)
		{
			int i = scenes.FindIndex (s => string.Equals (s.Key, name, StringComparison.OrdinalIgnoreCase));
			if (i < 0)
				throw new ArgumentException ("no scene named " + name);
			return i;
		}

		// Builds a scene at once, then wakes its active behaviours.
		public static void Load (string name) { Load (IndexOf (name)); }

		internal static void Load (int index)
		{
			foreach (GameObject g in objects)
				g.destroyed = true;
			objects = new List<GameObject> ();
			loaded = index;
			Time.levelStart = Time.time;
			scenes [index].Value ();
			foreach (MonoBehaviour b in Behaviours ())
				Wake (b);
		}

		static List<MonoBehaviour> Behaviours ()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject g in objects.ToArray ())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is MonoBehaviour)
							list.Add ((MonoBehaviour)c);
			return list;
		}

		static void Wake (MonoBehaviour b)
		{
			if (!b.awoken) {
				b.awoken = true;
				Call (b, "Awake", null);
			}
		}

		static void Each (string message)
		{
			foreach (MonoBehaviour b in Behaviours ())
				if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
					Call (b, message, null);
		}

		// One frame of 1/60 s: Start, fixed steps of scaled time, Update, OnGUI, then a requested load.
		public static void Frame ()
		{
			Input.touches = NextTouches ();
			GUI.click = tap.HasValue ? new Vector2 (tap.Value.x, Screen.height - tap.Value.y) : (Vector2?)null;
			ending = tap.HasValue;
			tap = null;
			foreach (MonoBehaviour b in Behaviours ())
				if (b.enabled) {
					Wake (b);
					if (!b.started) {
						b.started = true;
						Call (b, "Start", null);
					}
				}
			float dt = 1 / 60f * Time.timeScale;
			fixedTime += dt;
			Time.deltaTime = Time.fixedDeltaTime;
			while (fixedTime >= Time.fixedDeltaTime && Time.timeScale > 0) {
				fixedTime -= Time.fixedDeltaTime;
				Each ("FixedUpdate");
			}
			Time.time += dt;
			Time.deltaTime = dt;
			Each ("Update");
			drawn.Clear ();
			GUI.Begin ();
			Each ("OnGUI");
			Input.down.Clear ();
			if (pending >= 0) {
				int p = pending;
				pending = -1;
				Load (p);
			}
		}

		// A tap begins, then ends in the next frame; a hold begins, then stays until released.
		static Touch[] NextTouches ()
		{
			bool down = Input.touches.Length > 0 && Input.touches [0].phase != TouchPhase.Ended;
			if (tap.HasValue)
				return new[] { new Touch (tap.Value, TouchPhase.Began) };
			if (hold.HasValue)
				return new[] { new Touch (hold.Value, down ? TouchPhase.Stationary : TouchPhase.Began) };
			if (ending && Input.touches.Length > 0)
				return new[] { new Touch (Input.touches [0].position, TouchPhase.Ended) };
			return new Touch[0];
		}

		public static void Frames (int n)
		{
			for (int i = 0; i < n; i++)
				Frame ();
		}

		// A touch that begins and clicks at a GUI point (top-left origin) in the next frame and ends
		// in the one after.
		public static void Tap (float x, float y) { tap = new Vector2 (x, Screen.height - y); }
		public static void Hold (float x, float y) { hold = new Vector2 (x, Screen.height - y); }
		public static void Release () { hold = null; ending = true; }
		public static void Key (KeyCode key) { Input.down.Add (key); }
		public static void HoldKey (KeyCode key, bool held) { if (held) Input.held.Add (key); else Input.held.Remove (key); }
		public static void Axis (string name, float value) { Input.axes [name] = value; }
		public static void Tilt (float x) { Input.acceleration = new Vector3 (x, 0, 0); }

		public static void Print (string line)
		{
			log.Add (line);
			Console.WriteLine (line);
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		// Calls a script's message method by name, private or public, as Unity does.
		internal static void Call (MonoBehaviour b, string message, object arg)
		{
			string key = b.GetType ().FullName + "." + message;
			MethodInfo m;
			if (!methods.TryGetValue (key, out m))
				methods [key] = m = b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return;
			try {
				m.Invoke (b, m.GetParameters ().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine (b.GetType ().Name + "." + message + ": " + e.InnerException);
			}
		}
	}

	public static class Time
	{
		internal static float levelStart;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 with no setter, while Unity's fixedDeltaTime can be changed, so every
		/// fixed step here is 0.02 s.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeScale = 1;
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
	}

	public static class Application
	{
		/// <summary>
		/// Always true here; in Unity it is false when code runs in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static int loadedLevel { get { return Engine.loaded; } }
		// Takes effect at the end of the current frame.
		public static void LoadLevel (string name) { Engine.pending = Engine.IndexOf (name); }
		public static void LoadLevel (int index) { Engine.pending = index; }
		public static void OpenURL (string url) { Engine.Print ("OpenURL " + url); }
		public static void Quit ()
		{
			Engine.quit = true;
			Engine.Print ("Quit");
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Plain fields set to 1280 by 720 that any code may change, while Unity reports the real
		/// screen size in read-only properties.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();
		public static int GetInt (string key, int defaultValue = 0) { object v; return prefs.TryGetValue (key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat (string key, float defaultValue = 0) { object v; return prefs.TryGetValue (key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetInt (string key, int value) { prefs [key] = value; }
		public static void SetFloat (string key, float value) { prefs [key] = value; }
		/// <summary>
		/// Does nothing, so prefs live only in memory for this run, unlike Unity, which writes them
		/// to disk.
		/// </summary>
		public static void Save () { }
		public static void DeleteAll () { prefs.Clear (); }
		public static IEnumerable<KeyValuePair<string, object>> all { get { return prefs; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

		// A file of that name in the program's Resources folder, or null; read once, as scripts
		// load some of them every frame.
		public static Object Load (string name)
		{
			Object asset;
			if (!loaded.TryGetValue (name, out asset))
				loaded [name] = asset = Read (name);
			return asset;
		}

		static Object Read (string name)
		{
			string dir = Path.Combine (AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists (dir))
				return null;
			foreach (string f in Directory.GetFiles (dir))
				if (Path.GetFileNameWithoutExtension (f) == name) {
					string ext = Path.GetExtension (f).ToLowerInvariant ();
					// Makes an empty Texture2D, AudioClip or Font named after the file, and null
					// for any other extension, where Unity loads the asset's contents.
					Object o = ext == ".png" ? new Texture2D (1, 1) : ext == ".wav" ? new AudioClip () : ext == ".ttf" ? (Object)new Font () : null;
					if (o != null)
						o.name = name;
					return o;
				}
			return null;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Touch (Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
		public Vector2 position { get; private set; }
		public TouchPhase phase { get; private set; }
	}

	public enum KeyCode { None, Space, Escape, C, PageUp, PageDown, LeftShift }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode> (), held = new HashSet<KeyCode> ();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static Vector3 acceleration { get; internal set; }
		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }
		public static bool GetKey (KeyCode key) { return down.Contains (key) || held.Contains (key); }
		public static float GetAxis (string name) { float v; return axes.TryGetValue (name, out v) ? v : 0; }

		// Key names as Unity spells them: "page up", "left shift".
		public static bool GetKeyDown (string name)
		{
			foreach (KeyCode k in down)
				if (Regex.Replace (k.ToString (), "(?<=[a-z])(?=[A-Z])", " ").ToLowerInvariant () == name)
					return true;
			return false;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random ();
		public static int seed { set { random = new System.Random (value); } }
		public static int Range (int min, int max) { return random.Next (min, max); }
		public static float Range (float min, float max) { return min + (float)random.NextDouble () * (max - min); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.Error.WriteLine (message); }
		/// <summary>
		/// Draws nothing, unlike Unity, which draws the ray in the Scene view.
		/// </summary>
		public static void DrawRay (Vector3 start, Vector3 dir) { }
	}

	public static class Gizmos
	{
		public static Matrix4x4 matrix;
		public static Color color;
		public static void DrawCube (Vector3 center, Vector3 size) { }
		public static void DrawSphere (Vector3 center, float radius) { }
	}
}
