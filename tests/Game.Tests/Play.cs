using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Runs the example's scenes through the stand-in's player loop and drives them as a player or
/// the engine would.
/// </summary>
public abstract class Play
{
	protected static void Open (string scene, bool imgui = false, params (string key, object value)[] prefs)
	{
		Scenes.imgui = imgui;
		Scenes.Register ();
		PlayerPrefs.DeleteAll ();
		foreach (var p in prefs)
			if (p.value is int)
				PlayerPrefs.SetInt (p.key, (int)p.value);
			else
				PlayerPrefs.SetFloat (p.key, (float)p.value);
		Engine.Axis ("Horizontal", 0);
		Engine.Axis ("Vertical", 0);
		Engine.Tilt (0);
		Engine.log.Clear ();
		Engine.Load (scene);
		Engine.Frame ();
	}

	// The race scene, run past the countdown.
	protected static void Race (params (string key, object value)[] prefs)
	{
		Open ("Scene", false, prefs);
		Frames (250);
	}

	protected static void Frames (int n) { Engine.Frames (n); }
	protected static GameObject Obj (string path) { return Program.Find (path); }
	protected static T Get<T> (string path) where T : Component { return Obj (path).GetComponent<T> (); }
	protected static int Pref (string key) { return PlayerPrefs.GetInt (key); }
	protected static Vector3 Point (int k, string loop = "Position1") { return Obj (loop + "/point" + k).transform.position; }
	// Beside a point rather than on it, where a rival's bearing to it would be undefined.
	protected static void Place (string path, Vector3 at) { Obj (path).transform.position = new Vector3 (at.x + 1, 0.01f, at.z); }
	protected static bool Near (Vector3 a, Vector3 b) { return (a - b).magnitude < 0.01f; }

	protected static void Click (string path)
	{
		Assert.True (Obj (path).activeInHierarchy, path + " is not shown");
		Get<Button> (path).onClick.Invoke ();
		Engine.Frame ();
	}

	protected static Drawn Drawn (string name, int nth = 0) { return Engine.drawn.Where (d => d.name == name).ElementAt (nth); }
	protected static bool Shows (string name) { return Engine.drawn.Any (d => d.name == name); }

	// A tap on the centre of what the last frame drew under that name, then the frame it ends in.
	protected static void Tap (string name, int nth = 0)
	{
		Rect r = Drawn (name, nth).rect;
		Engine.Tap (r.x + r.width / 2, r.y + r.height / 2);
		Frames (2);
	}

	protected static void Key (KeyCode key)
	{
		Engine.Key (key);
		Engine.Frame ();
	}

	// Finish-line crossings, as the physics engine reports them.
	protected static void Lap (string bike, int times = 1)
	{
		for (int i = 0; i < times; i++)
			Obj (bike).SendMessage ("OnTriggerEnter", new Collider { name = "FinishLine" });
		Engine.Frame ();
	}

	protected static void Crash (string bike)
	{
		Obj (bike).SendMessage ("OnCollisionEnter", new Collision { collider = new Collider { name = "SideCollider" } });
		Engine.Frame ();
	}
}
