/*
 * Drives the game from text commands. Main registers the scenes, loads MainMenu and runs one
 * frame. It then reads stdin line by line until the engine sets quit, input ends or a line says
 * "quit". Run handles each split line: it first tries the commands that need no object, then
 * resolves the second word with Find and dispatches the object commands. Format, index and
 * argument errors from a malformed line are caught and reported, and the loop goes on. Show and
 * View print what the last frame drew, the active UI objects, the ad clients' state, the cameras
 * and the bikes.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Android;

/// <summary>
/// Starts the game as Unity's player would: loads "MainMenu" and runs its first frame, then runs
/// the commands read from stdin, one a line, each frame 1/60 s through the stand-in's player loop,
/// until the game quits.
/// </summary>
public static class Program
{
	public static void Main (string[] args)
	{
		// This has to be set before Load, because the MainMenu builder reads imgui when the scene
		// is built.
		Scenes.imgui = args.Contains ("imgui");
		Scenes.Register ();
		Engine.Load ("MainMenu");
		Engine.Frame ();
		string line;
		// Engine.quit is checked before each read, so a quit raised inside the game ends the loop
		// without waiting for another line.
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			// RemoveEmptyEntries lets words be separated by several spaces. A blank line gives an
			// empty array and is skipped.
			string[] w = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			if (w [0] == "quit")
				break;
			try {
				if (!Run (w))
					Console.WriteLine ("unknown command: " + line);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
				// A missing word raises IndexOutOfRangeException, a bad number FormatException,
				// and an unknown key name from Enum.Parse ArgumentException. All three end up
				// here.
				Console.WriteLine ("bad command: " + line);
			}
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" mean one half whatever the machine's locale.
	/// </summary>
	static float F (string s)
	{
		return float.Parse (s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Returns false only for an unknown command word. An unknown or inactive object prints its own
	/// message through Unknown and still returns true, so Main adds no "unknown command" line.
	/// </summary>
	static bool Run (string[] w)
	{
		switch (w [0]) {
		case "frames":
			Engine.Frames (int.Parse (w [1]));
			return true;
		case "tap":
			Engine.Tap (F (w [1]), F (w [2]));
			return true;
		case "hold":
			Engine.Hold (F (w [1]), F (w [2]));
			return true;
		case "release":
			Engine.Release ();
			return true;
		case "key":
			Engine.Key ((KeyCode)Enum.Parse (typeof(KeyCode), w [1], true));
			return true;
		case "hold-key":
		case "release-key":
			// One case serves both words: the flag is true for hold-key and false for release-key.
			Engine.HoldKey ((KeyCode)Enum.Parse (typeof(KeyCode), w [1], true), w [0] == "hold-key");
			return true;
		case "axis":
			Engine.Axis (w [1], F (w [2]));
			return true;
		case "tilt":
			Engine.Tilt (F (w [1]));
			return true;
		case "pref":
			int i;
			// A whole number is stored as an int pref, anything else as a float. For example,
			// "pref Speed 80" sets an int and "pref Power 0.3" sets a float.
			if (int.TryParse (w [2], out i))
				PlayerPrefs.SetInt (w [1], i);
			else
				PlayerPrefs.SetFloat (w [1], F (w [2]));
			return true;
		case "prefs":
			foreach (var p in PlayerPrefs.all.OrderBy (p => p.Key))
				Console.WriteLine (p.Key + " = " + p.Value);
			return true;
		case "screen":
			Show ();
			return true;
		}
		// Every remaining command names an object in its second word. With a single word nothing
		// is looked up and Run returns false.
		GameObject g = w.Length > 1 ? Find (w [1]) : null;
		if (g == null)
			return w.Length > 1 && Unknown (w [1]);
		switch (w [0]) {
		case "click":
			// An object with no Button, or one that is inactive in the hierarchy, is reported like
			// a missing object.
			if (g.GetComponent<Button> () == null || !g.activeInHierarchy)
				return Unknown (w [1]);
			g.GetComponent<Button> ().onClick.Invoke ();
			return true;
		case "trigger":
			// The collider carries only a name, which is what MotorAnimation's trigger and
			// collision handlers compare.
			g.SendMessage ("OnTriggerEnter", new Collider { name = w [2] });
			return true;
		case "collide":
			g.SendMessage ("OnCollisionEnter", new Collision { collider = new Collider { name = w [2] } });
			return true;
		case "place":
			g.transform.position = new Vector3 (F (w [2]), F (w [3]), F (w [4]));
			return true;
		case "velocity":
			g.GetComponent<Rigidbody> ().velocity = new Vector3 (F (w [2]), F (w [3]), F (w [4]));
			return true;
		}
		return false;
	}

	static bool Unknown (string name)
	{
		Console.WriteLine ("no active object " + name);
		return true;
	}

	public static string Path (GameObject g)
	{
		// Builds the slash-separated path from the root down by recursing on the parent. For
		// example, Resume under PDialogue gives "PDialogue/Resume".
		return g.transform.parent == null ? g.name : Path (g.transform.parent.gameObject) + "/" + g.name;
	}

	// An object by its path or the end of it ("PDialogue/Resume", "Resume"), active ones first.
	public static GameObject Find (string path)
	{
		// The leading slash keeps the suffix match on whole names: "Resume" matches
		// "PDialogue/Resume" but not "NoResume". OrderBy is stable, so among equally active
		// matches the scene order decides.
		return Engine.sceneObjects.Where (g => Path (g) == path || Path (g).EndsWith ("/" + path))
			.OrderBy (g => g.activeInHierarchy ? 0 : 1).FirstOrDefault ();
	}

	// What the last frame showed.
	static void Show ()
	{
		Console.WriteLine ("scene " + Engine.loadedScene);
		foreach (Drawn d in Engine.drawn)
			Console.WriteLine (d);
		foreach (GameObject g in Engine.sceneObjects.Where (g => g.activeInHierarchy)) {
			if (g.GetComponent<GUIText> () != null && !string.IsNullOrEmpty (g.GetComponent<GUIText> ().text))
				Console.WriteLine ("GUIText " + g.name + " '" + g.GetComponent<GUIText> ().text + "'");
			if (g.GetComponent<Button> () != null)
				Console.WriteLine ("uGUI button " + Path (g));
			if (g.GetComponent<Text> () != null)
				Console.WriteLine ("uGUI text " + Path (g) + " '" + g.GetComponent<Text> ().text + "'");
			if (g.GetComponent<Image> () != null)
				Console.WriteLine ("uGUI image " + Path (g) + " " + g.GetComponent<Image> ().sprite);
		}
		AndroidBannerClient banner = AndroidBannerClient.last;
		AndroidInterstitialClient interstitial = AndroidInterstitialClient.last;
		// The interstitial is tested for shown before loaded, so an ad that is both prints
		// "shown".
		Console.WriteLine ("ads: banner " + (banner == null ? "none" : banner.shown ? "shown" : "hidden")
			+ ", interstitial " + (interstitial == null ? "none" : interstitial.shown ? "shown" : interstitial.loaded ? "loaded" : "not loaded"));
		View ();
	}

	// What the cameras would render: each active camera, then each bike (a root object with a
	// rigidbody) with its material, rider, brake light, exhaust and, once it has made them, wheels.
	static void View ()
	{
		// Each line gives the object's name, world position, Euler rotation and field of view to
		// one decimal.
		foreach (GameObject g in Engine.sceneObjects.Where (g => g.activeInHierarchy && g.GetComponent<Camera> () != null))
			Console.WriteLine ("camera " + Pose (g) + " fov " + One (g.GetComponent<Camera> ().fieldOfView));
		foreach (GameObject g in Engine.sceneObjects.Where (g => g.activeInHierarchy && g.transform.parent == null && g.GetComponent<Rigidbody> () != null)) {
			Renderer r = g.GetComponent<Renderer> ();
			// Only active children count, so a second rigidbody is the ragdoll, shown after a crash.
			string rider = g.GetComponentsInChildren<Rigidbody> ().Length > 1 ? "ragdoll" : g.GetComponentsInChildren<Animation> () [0].playing;
			string line = "bike " + Pose (g) + " material " + (r != null && r.material != null ? r.material.name : "none")
				+ " rider " + (rider ?? "none") + " brake light " + One (g.GetComponentsInChildren<Light> () [0].intensity)
				+ " exhaust " + One (g.GetComponentsInChildren<ParticleSystem> () [0].emissionRate);
			WheelCollider[] wheels = g.GetComponentsInChildren<WheelCollider> ();
			// Wheel colliders exist only after the bike's Start has run. The first one found gives
			// the steer angle, and the last one gives the motor and brake torque.
			if (wheels.Length > 0)
				line += " steer " + One (wheels [0].steerAngle) + " motor " + One (wheels [wheels.Length - 1].motorTorque)
					+ " brake " + One (wheels [wheels.Length - 1].brakeTorque);
			Console.WriteLine (line);
		}
	}

	static string Pose (GameObject g)
	{
		return g.name + " " + g.transform.position + " rotation " + g.transform.eulerAngles;
	}

	static string One (float f)
	{
		// One decimal place, formatted in the current culture.
		return f.ToString ("0.0");
	}
}
