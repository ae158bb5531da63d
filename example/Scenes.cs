/*
 * Builds each scene's objects in code when the engine loads it. Register hands the engine one
 * builder per scene name, and MainMenu's builder picks the uGUI or IMGUI menu from imgui at load
 * time. Make creates each object under its parent at a local position, active or not. The builders
 * then fill the game scripts' public fields and add button listeners directly. BuildRace lays out
 * the ground, each track's two point loops, the finish line, hurdles and side walls, then six
 * bikes and the cameras and dialogs around the player.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built in code as Unity would load them: "MainMenu" (the uGUI menu, or
/// the IMGUI one) and "Scene", the race. The art is blank placeholders with names.
/// </summary>
public static class Scenes
{
	public static bool imgui;
	/// <summary>
	/// Makes a second Register call a no-op, so each builder is handed to the engine only once.
	/// </summary>
	static bool registered;

	public static void Register ()
	{
		if (registered)
			return;
		registered = true;
		// The lambda reads imgui each time MainMenu is built, not when it is registered.
		Engine.Register ("MainMenu", () => {
			if (imgui)
				BuildImguiMenu ();
			else
				BuildMenu ();
		});
		Engine.Register ("Scene", BuildRace);
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent; with no
	/// parent they are world coordinates. The active flag is applied last, after placing.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject g = new GameObject (name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3 (x, y, z);
		g.SetActive (active);
		return g;
	}

	/// <summary>
	/// Works for any Unity object type with a parameterless constructor. It serves sprites,
	/// materials and clips that need nothing but a name.
	/// </summary>
	static T Named<T> (string name) where T : UnityEngine.Object, new()
	{
		return new T { name = name };
	}

	static Texture2D Art (string name)
	{
		// A 1 by 1 texture that carries only the name.
		return new Texture2D (1, 1) { name = name };
	}

	static void Button (Transform panel, string name, Action onClick)
	{
		// Adds a child called name under panel with a Button that calls onClick. Program's click
		// command finds it by path, for example "QuitDialog/Yes".
		Make (name, panel).AddComponent<Button> ().onClick.AddListener (onClick);
	}

	// Every public GUIStyle and Texture2D field of a script gets a placeholder named after it.
	static void Placeholders (object script)
	{
		// GetFields with no binding flags returns public fields only, so private styles and
		// textures stay unset. Fields of other types are left alone.
		foreach (FieldInfo f in script.GetType ().GetFields ()) {
			if (f.FieldType == typeof(GUIStyle))
				f.SetValue (script, new GUIStyle { name = f.Name });
			else if (f.FieldType == typeof(Texture2D))
				f.SetValue (script, Art (f.Name));
		}
	}

	static void BuildMenu ()
	{
		// Only MainMenuButtons starts active; the other menu panels are made hidden.
		GameObject canvas = Make ("Canvas");
		MenuFunctions menu = canvas.AddComponent<MenuFunctions> ();
		Transform c = canvas.transform;
		menu.MainMenuButtons = Make ("MainMenuButtons", c);
		menu.QuitDialog = Make ("QuitDialog", c, active: false);
		menu.Loading = Make ("Loading", c, active: false);
		menu.LevelSelection = Make ("LevelSelection", c, active: false);
		menu.ModeSelection = Make ("ModeSelection", c, active: false);
		menu.BikeSelection = Make ("BikeSelection", c, active: false);
		menu.TrackSelection = Make ("TrackSelection", c, active: false);
		menu.LapSelection = Make ("LapSelection", c, active: false);
		menu.soundOn = Named<Sprite> ("soundOn");
		menu.soundOff = Named<Sprite> ("soundOff");
		menu.lockImage = Named<Sprite> ("lock");
		menu.bikeMat = new[] { Named<Material> ("bike1"), Named<Material> ("bike2"), Named<Material> ("bike3") };
		menu.bike = Make ("Bike").AddComponent<MeshRenderer> ();
		// The preview bike starts with the first of the three materials.
		menu.bike.material = menu.bikeMat [0];
		// Only the first track preview starts active.
		menu.Tracks = new[] { Make ("Track1"), Make ("Track2", active: false), Make ("Track3", active: false) };

		Transform main = menu.MainMenuButtons.transform;
		Button (main, "Play", menu.PlayButton);
		Button (main, "Sound", menu.SoundButton);
		// The Sound button just made is looked up again, stored as soundButton and given an Image.
		menu.soundButton = main.FindChild ("Sound").gameObject;
		menu.soundButton.AddComponent<Image> ();
		Button (main, "MoreApps", menu.MoreAppsButton);
		Button (main, "RateUs", menu.RateUsButton);
		Transform quit = menu.QuitDialog.transform;
		Button (quit, "Yes", menu.yesButton);
		Button (quit, "No", menu.noButton);
		Transform mode = menu.ModeSelection.transform;
		Button (mode, "Single", menu.SingleRace);
		Button (mode, "Knockout", menu.Knockout);
		Button (mode, "TimeBeat", menu.TimeBeat);
		Transform level = menu.LevelSelection.transform;
		Button (level, "Level1", menu.level1);
		Button (level, "Level2", menu.level2);
		Button (level, "Level3", menu.level3);
		// Each level button gets an Image whose sprite is named after the level.
		foreach (string l in new[] { "Level1", "Level2", "Level3" })
			level.FindChild (l).gameObject.AddComponent<Image> ().sprite = Named<Sprite> (l);
		Transform bike = menu.BikeSelection.transform;
		Button (bike, "Next", menu.NextButton);
		Button (bike, "Prev", menu.PrevButton);
		Button (bike, "Go", menu.Go);
		Transform track = menu.TrackSelection.transform;
		Button (track, "Next", menu.TrackNext);
		Button (track, "Prev", menu.TrackPrev);
		Button (track, "Go", menu.TrackGoNext);
		Transform lap = menu.LapSelection.transform;
		// The lap panel holds a Text named Lap beside its Plus, Minus and Go buttons.
		Make ("Lap", lap).AddComponent<Text> ();
		Button (lap, "Plus", menu.PlusButton);
		Button (lap, "Minus", menu.MinusButton);
		Button (lap, "Go", menu.LapGoNext);
		// Every panel except MainMenuButtons gets its own Back button, all calling backButton, so
		// "ModeSelection/Back" and the like resolve by path.
		foreach (Transform panel in new[] { mode, level, bike, track, lap, quit })
			Button (panel, "Back", menu.backButton);
	}

	static void BuildImguiMenu ()
	{
		// The IMGUI menu is one object. Placeholders fills its public style and texture fields,
		// and its bike gets an AudioSource.
		MainMenuScript menu = Make ("Menu").AddComponent<MainMenuScript> ();
		Placeholders (menu);
		menu.bike = Make ("Bike");
		menu.bike.AddComponent<AudioSource> ();
	}

	static void BuildRace ()
	{
		// The ground is a 2000 by 2000 box 1 high, centred half a unit down, so its top lies at y
		// 0.
		Make ("Ground", null, 0, -0.5f).AddComponent<BoxCollider> ().size = new Vector3 (2000, 1, 2000);
		for (int t = 1; t <= 3; t++) {
			// Each track gets a waypoint loop and a position loop of the same radius: 100, 120 and
			// 140 for tracks 1 to 3.
			Loop ("WayPointsContainer" + t, 100 + 20 * (t - 1));
			Loop ("Position" + t, 100 + 20 * (t - 1));
		}
		// FinishLine stands 5 units along z from the start. MotorAnimation counts the player's
		// laps when its trigger enters an object with this name.
		GameObject finish = Make ("FinishLine", null, 0, 0, 5);
		finish.AddComponent<BoxCollider> ().size = new Vector3 (20, 5, 1);
		GameObject[] hurdles = new GameObject[3];
		for (int t = 1; t <= 3; t++) {
			hurdles [t - 1] = Make ("hurdelTrack" + t);
			// Each hurdle is a child of its track object, at x 200, 220 and 240 for tracks 1 to 3.
			Make ("hurdelL", hurdles [t - 1].transform, 200 + 20 * (t - 1), 0.5f, 0).AddComponent<BoxCollider> ().size = new Vector3 (20, 1, 1);
		}
		// Two walls at x -10 and 10, both named SideCollider. MotorAnimation crashes the player
		// when it hits an object with that name.
		foreach (float x in new[] { -10f, 10f })
			Make ("SideCollider", null, x, 1, 0).AddComponent<BoxCollider> ().size = new Vector3 (1, 3, 30);
		// An inactive template; MotorControl clones it once per wheel with Instantiate.
		GameObject particle = Make ("BrakeParticle", active: false);
		particle.AddComponent<ParticleEmitter> ();

		GameObject player = Bike ("Player", 0, 0, typeof(MotorControl), typeof(MotorAnimation), particle);
		GameObject[] rivals = new GameObject[5];
		// The numbers 1, 2, 3, 1, 2 pick each rival's OpponentMotorControll and
		// OpponentMotorAnimation types, looked up by name in the Game assembly.
		int[] kinds = { 1, 2, 3, 1, 2 };
		for (int i = 0; i < 5; i++) {
			Type control = Type.GetType ("OpponentMotorControll" + kinds [i] + ", Game"), anim = Type.GetType ("OpponentMotorAnimation" + kinds [i] + ", Game");
			// Rivals alternate between x 3 and -3 in rows 6 apart: i from 0 to 4 gives z 0, -6,
			// -6, -12 and -12.
			rivals [i] = Bike ("Bike" + (i + 1), i % 2 == 0 ? 3 : -3, -6 * ((i + 1) / 2), control, anim, particle);
			// dynamic lets the fields be set whatever the rival type. Every rival here runs on
			// track 1's loops.
			dynamic c = rivals [i].GetComponent<MonoBehaviour> ();
			c.waypointContainer = GameObject.Find ("WayPointsContainer1");
			c.waypointContainerPos = GameObject.Find ("Position1");
		}
		Transform p = player.transform;
		player.AddComponent<AudioSource> ();
		MotorControl control1 = player.GetComponent<MotorControl> ();
		// MotorControl's Start replaces this container when the World pref is 1, 2 or 3.
		control1.waypointContainer = GameObject.Find ("Position1");
		MotorGUI gui = player.AddComponent<MotorGUI> ();
		gui.arrow = Art ("arrow");
		gui.tachoMeter = Art ("tachoMeter");
		CoinAct coin = player.AddComponent<CoinAct> ();
		coin.BoosterStyle.name = "BoosterStyle";
		Common common = player.AddComponent<Common> ();
		// The seconds that each finish-line entry adds to the clock in beat-the-time mode, through
		// MotorAnimation.
		common.TimeLaps = 30;
		common.playerBike = player;
		common.bike1 = rivals [0];
		common.bike2 = rivals [1];
		common.bike3 = rivals [2];
		common.bike4 = rivals [3];
		common.bike5 = rivals [4];
		ObjectController objects = player.AddComponent<ObjectController> ();
		objects.bike1 = rivals [0].transform;
		objects.bike2 = rivals [1].transform;
		objects.bike3 = rivals [2].transform;
		objects.bike4 = rivals [3].transform;
		objects.bike5 = rivals [4].transform;
		objects.hurdelTrack1 = hurdles [0];
		objects.hurdelTrack2 = hurdles [1];
		objects.hurdelTrack3 = hurdles [2];
		// GUIText positions are in screen fractions from 0 to 1.
		objects.text = Make ("Countdown", null, 0.5f, 0.6f).AddComponent<GUIText> ();
		objects.timeText = Make ("LapText", null, 0.5f, 0.4f).AddComponent<GUIText> ();
		objects.stopper = Make ("Stopper", null, 0, 0, 2).transform;
		objects.arrow = Make ("Arrow").transform;
		player.AddComponent<MeshRenderer> ();
		// The player gets the same three material names as the menu's preview bike.
		player.AddComponent<bike> ().bikeMats = new[] { Named<Material> ("bike1"), Named<Material> ("bike2"), Named<Material> ("bike3") };

		GameObject cam = Make ("Main Camera", null, 0, 5, -5);
		cam.AddComponent<Camera> ();
		MotorCamera motorCamera = cam.AddComponent<MotorCamera> ();
		motorCamera.target = motorCamera.player = p;
		motorCamera.CameraStyle.name = "CameraStyle";
		// The three views are parented to the player: ahead, behind and to the side.
		motorCamera.cameraSwitchView = new[] { Make ("View1", p, 0, 2, 3).transform, Make ("View2", p, 0, 1, -2).transform, Make ("View3", p, 3, 2, 0).transform };
		// The mirror camera rides on the player, and RearLookAt aims it at a point half a unit
		// further forward.
		GameObject mirror = Make ("Mirror", p, 0, 1.5f, 0.5f);
		mirror.AddComponent<Camera> ();
		mirror.AddComponent<RearLookAt> ().target = Make ("MirrorTarget", p, 0, 1.5f, 1).transform;
		GameObject rivalCam = Make ("Rival Camera", null, 3, 5, -5);
		rivalCam.AddComponent<Camera> ();
		OpponentMotorCamera opponentCamera = rivalCam.AddComponent<OpponentMotorCamera> ();
		// The rival camera follows the first rival, Bike1.
		opponentCamera.target = opponentCamera.player = rivals [0].transform;
		opponentCamera.CameraStyle.name = "RivalCameraStyle";
		opponentCamera.cameraSwitchView = new[] { Make ("RivalView1", rivals [0].transform, 0, 2, 3).transform, Make ("RivalView2", rivals [0].transform, 0, 1, -2).transform };

		// All in-race panels start hidden. Pause, Restart and Menu each appear under more than one
		// panel, so Find prefers whichever copy is active.
		coin.normalGUI = Make ("normalGUI", active: false);
		coin.checkGUI = Make ("checkGUI", active: false);
		Button (coin.normalGUI.transform, "Pause", coin.PauseButton);
		Button (coin.checkGUI.transform, "Pause", coin.PauseButton);
		coin.PDialogue = Make ("PDialogue", active: false);
		Button (coin.PDialogue.transform, "Resume", coin.ResumeButton);
		Button (coin.PDialogue.transform, "Restart", coin.RestartButton);
		Button (coin.PDialogue.transform, "Menu", coin.MenuButton);
		coin.GameOverDialog = Make ("GameOverDialog", active: false);
		Button (coin.GameOverDialog.transform, "Restart", coin.RestartButton);
		Button (coin.GameOverDialog.transform, "Menu", coin.MenuButton);
		coin.LevelClearedDialog = Make ("LevelClearedDialog", active: false);
		Button (coin.LevelClearedDialog.transform, "Next", coin.NextButton);
		Button (coin.LevelClearedDialog.transform, "Menu", coin.MenuButton);
	}

	// A closed loop of points point1..point12 on a circle through the start line, run clockwise
	// from the start heading +z; the last point is the start.
	static void Loop (string name, float radius)
	{
		Transform loop = Make (name).transform;
		for (int k = 1; k <= 12; k++) {
			// a falls from 5π/6 at k 1 to 0 at k 6 and -π at k 12. So point12 is (0, 0, 0) and
			// point6 is the far side at x 2r. For example, r 100 and k 3 give a π/2 and the point
			// (100, 0, 100).
			double a = Math.PI * (1 - k / 6.0);
			Make ("point" + k, loop, (float)(radius + radius * Math.Cos (a)), 0, (float)(radius * Math.Sin (a)));
		}
	}

	// A bike: wheels, axles and steer as the bike scripts build on, a rider with its clips and a
	// ragdoll, brake light, boost particles and the point its hurdle ray starts from.
	static GameObject Bike (string name, float x, float z, Type control, Type animation, GameObject brakeParticle)
	{
		// y 0.01 sets the bike just above the ground's top at 0.
		GameObject bike = Make (name, null, x, 0.01f, z);
		Transform t = bike.transform;
		bike.AddComponent<Rigidbody> ();
		// dynamic lets the same wiring fill MotorControl or any rival control type that has these
		// public fields.
		dynamic c = bike.AddComponent (control);
		c.wheelFront = Make ("WheelFront", t, 0, 0.5f, 0.7f).transform;
		c.wheelBack = Make ("WheelBack", t, 0, 0.5f, -0.7f).transform;
		c.axleFront = Make ("AxleFront", t, 0, 0.5f, 0.7f).transform;
		c.axlelBack = Make ("AxleBack", t, 0, 0.5f, -0.7f).transform;
		c.bikeSteer = Make ("Steer", t, 0, 1, 0.5f).transform;
		c.brakeLights = new[] { Make ("BrakeLight", t, 0, 0.8f, -1).AddComponent<Light> () };
		c.brakeParticle = brakeParticle;
		c.shiftParticle = Make ("Exhaust1", t, 0.2f, 0.4f, -1).AddComponent<ParticleSystem> ();
		c.shiftParticle2 = Make ("Exhaust2", t, -0.2f, 0.4f, -1).AddComponent<ParticleSystem> ();
		// Only the back wheel is driven.
		c.wheelDrive = JWheelDrive.Back;
		dynamic a = bike.AddComponent (animation);
		GameObject rider = Make ("Rider", t, 0, 1);
		rider.AddComponent<Animation> ();
		a.player = rider.transform;
		// The ragdoll is a second rigidbody child. MotorAnimation deactivates it in Start and
		// activates it on a crash, which is what View reports as ragdoll.
		GameObject ragdoll = Make ("Ragdoll", t, 0, 1);
		ragdoll.AddComponent<Rigidbody> ();
		a.playerRoot = ragdoll.transform;
		// Only animation types that declare a public eventPoint field get the hurdle ray point.
		FieldInfo eventPoint = animation.GetField ("eventPoint");
		if (eventPoint != null)
			eventPoint.SetValue ((object)a, Make ("EventPoint", t, 0, 0.5f, 1.5f).transform);
		// Each animation type declares its own nested Animations class, so it is created by
		// reflection and its six clip fields are set by name.
		dynamic clips = Activator.CreateInstance (animation.GetNestedType ("Animations"));
		foreach (string clip in new[] { "stand", "ride", "right", "left", "back", "jump" })
			clips.GetType ().GetField (clip).SetValue ((object)clips, Named<AnimationClip> (clip));
		a.animations = clips;
		return bike;
	}
}
