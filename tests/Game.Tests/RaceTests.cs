/*
 * Exercises the race scene through the Play helpers: each test opens a scene or starts a race with
 * preference pairs, steps frames, moves bikes onto points, then checks components, active objects,
 * prefs and on-screen text. Together the tests cover the countdown, the three modes (Knockout
 * values 0, 1 and 2), ranking and laps, pausing and the dialogs, the dashboard, player controls,
 * rival behaviour, crash recovery, cameras and bike materials. Static state such as
 * MotorCamera.Switch, Time.timeScale and AndroidBannerClient.last is asserted directly, and it is
 * read again after a restart.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Android;
using UnityEngine;
using Xunit;

public class RaceTests : Play
{
	[Fact]
	public void CountdownReleasesTheBikesAndTheModeSetsRivalsAndTrack ()
	{
		// Open is used instead of Race so the countdown can be watched from its first frame.
		// During the countdown the player is held, the Stopper is up and camera view 3 is used.
		Open ("Scene", false, ("Knockout", 0), ("World", 2));
		Frames (1);
		Assert.True (Get<MotorControl> ("Player").start);
		Assert.True (Obj ("Stopper").activeSelf);
		Assert.Equal (3, MotorCamera.Switch);
		List<string> shown = new List<string> { Get<GUIText> ("Countdown").text };
		// The cap of 10 entries ends the loop if "Go!" never appears, so the assertion fails
		// instead of the test hanging.
		while (shown.Last () != "Go!" && shown.Count < 10) {
			Frames (1);
			if (Get<GUIText> ("Countdown").text != shown.Last ())
				shown.Add (Get<GUIText> ("Countdown").text);
		}
		Assert.Equal (new[] { "3", "2", "1", "Go!" }, shown);
		Assert.Equal (0, MotorCamera.Switch);
		Assert.False (Obj ("Stopper").activeSelf);
		Frames (1);
		Assert.False (Get<MotorControl> ("Player").start);
		Assert.True (Obj ("Bike1").activeSelf);
		// Range (2, 4) yields bikes 2 to 5, so in mode 0 Bike1 is the only rival.
		Assert.DoesNotContain (Enumerable.Range (2, 4), i => Obj ("Bike" + i).activeSelf);
		// World 2 activates only the second of the three hurdle tracks.
		Assert.True (Obj ("hurdelTrack2").activeSelf);
		Assert.False (Obj ("hurdelTrack1").activeSelf || Obj ("hurdelTrack3").activeSelf);
		// Countdown and Arrow are still expected to be visible just after Go and gone 61 frames
		// later.
		Frames (61);
		Assert.False (Obj ("Countdown").activeSelf || Obj ("Arrow").activeSelf);
	}

	[Fact]
	public void RankingCountsRivalsAheadByPointOrLapAndTracksTheLeadingLap ()
	{
		Race (("Knockout", 1), ("KnockOutLevel", 1), ("World", 1), ("LapsNo", 2));
		Common common = Get<Common> ("Player");
		Assert.Equal (1, common.position);
		// Moving Bike2 from point 1 to point 2 puts it one point ahead of the player and Bike1.
		// Bike5 then gains a lap. That leaves two rivals ahead, so the player is 3 of 6 racers,
		// OppLap reads 1 and the player shows 0 of the 2 laps.
		Place ("Bike2", Point (1));
		Frames (3);
		Place ("Bike2", Point (2));
		Place ("Player", Point (1));
		Place ("Bike1", Point (1));
		Frames (3);
		Lap ("Bike5");
		Frames (1);
		Assert.Equal (3, common.position);
		Assert.Equal (1, common.OppLap);
		Assert.True (Shows ("3 / 6") && Shows ("0 / 2"));
		// A lap for the player is expected to put it back in first place.
		Lap ("Player");
		Frames (1);
		Assert.Equal (1, common.position);
	}

	[Fact]
	public void SingleRaceWonPaysUnlocksTheNextLevelAndShowsLevelCleared ()
	{
		// Winning at level 1 pays 1500, raises Level to 2 and stores 4 as BestTime1.
		Race (("Knockout", 0), ("World", 1), ("LevelSelected", 1), ("Level", 1));
		Lap ("Player", 3);
		Frames (1);
		Assert.Equal ("LevelComplete", Get<CoinAct> ("Player").race_mode);
		Assert.True (Obj ("LevelClearedDialog").activeSelf);
		Assert.True (Get<Common> ("Player").brake);
		Assert.Equal (1500, Pref ("Cash"));
		Assert.Equal (2, Pref ("Level"));
		Assert.Equal (4, Pref ("BestTime1"));
	}

	[Fact]
	public void SingleRaceIsLostBehindTheRivalOrWhenItFinishesFirst ()
	{
		Race (("Knockout", 0), ("World", 1));
		AudioSource music = Get<AudioSource> ("Player");
		// The music keeps its position while racing, and it stops once the race is lost. Setting
		// time to 5 before each check shows the position stays at 5.
		music.time = 5;
		Place ("Bike1", Point (1));
		Frames (3);
		Assert.True (music.isPlaying && music.time == 5);
		Lap ("Player", 3);
		Frames (1);
		Assert.Equal ("GameOver", Get<CoinAct> ("Player").race_mode);
		Assert.True (Obj ("GameOverDialog").activeSelf);
		music.time = 5;
		Frames (1);
		Assert.False (music.isPlaying || music.time != 5);
		Assert.Equal (0, Pref ("Cash"));
		// The second race checks the other losing case, where the rival finishes first.
		Race (("Knockout", 0), ("World", 1));
		Lap ("Bike1", 3);
		Frames (1);
		Assert.Equal ("GameOver", Get<CoinAct> ("Player").race_mode);
		Assert.True (Get<Common> ("Player").brake);
	}

	[Fact]
	public void BeatTheTimeEndsFiveSecondsAfterGo ()
	{
		Race (("Knockout", 2), ("World", 1));
		Assert.Equal ("Idle", Get<CoinAct> ("Player").race_mode);
		// 4 * 60 + 10 = 250 frames are enough for this mode's clock to run out.
		Frames (4 * 60 + 10);
		Assert.Equal ("GameOver", Get<CoinAct> ("Player").race_mode);
		Assert.True (Obj ("GameOverDialog").activeSelf);
	}

	[Fact]
	public void PauseShowsTheBannerResumeHidesItAndTheDialogsLoadScenes ()
	{
		Race (("Knockout", 1), ("KnockOutLevel", 1), ("World", 1), ("LapsNo", 2), ("Volume", 0.8f));
		// The seed is the first value from 0 to 98 whose System.Random draw from 0 to 11 is above
		// 7. The log check below expects an interstitial entry.
		UnityEngine.Random.seed = Enumerable.Range (0, 99).First (s => new System.Random (s).Next (0, 12) > 7);
		Click ("checkGUI/Pause");
		Assert.Equal (0, Time.timeScale);
		Assert.True (Obj ("PDialogue").activeSelf);
		Assert.True (AndroidBannerClient.last.shown);
		Assert.Contains ("ads: interstitial shown", Engine.log);
		// Pausing mutes the player's AudioSource, and resuming brings back the stored Volume of
		// 0.8.
		Assert.Equal (0, Get<AudioSource> ("Player").volume);
		Click ("PDialogue/Resume");
		Assert.Equal (1, Time.timeScale);
		Assert.False (Obj ("PDialogue").activeSelf || AndroidBannerClient.last.shown);
		Assert.Equal (0.8f, Get<AudioSource> ("Player").volume);
		// Escape toggles between Pause and Idle as well as the Pause button.
		Key (KeyCode.Escape);
		Assert.Equal ("Pause", Get<CoinAct> ("Player").race_mode);
		Key (KeyCode.Escape);
		Assert.Equal ("Idle", Get<CoinAct> ("Player").race_mode);
		Assert.False (Obj ("PDialogue").activeSelf);
		Assert.Equal (0.8f, Get<AudioSource> ("Player").volume);
		GameObject before = Obj ("Player");
		Click ("checkGUI/Pause");
		Click ("PDialogue/Restart");
		// Restart is expected to rebuild the scene, so the Player object is a new instance. The
		// time scale is back at 1.
		Assert.NotSame (before, Obj ("Player"));
		Assert.Equal (1, Time.timeScale);
		Frames (250);
		Lap ("Player", 3);
		Frames (1);
		// Knockout level 1 won in first place pays 10000.
		Assert.Equal (10000, Pref ("Cash"));
		Assert.Equal (4, Pref ("BestTime1"));
		Assert.True (AndroidBannerClient.last.shown);
		Click ("LevelClearedDialog/Next");
		// Next raises KnockOutLevel to 2, and at that level Bike5 is no longer in the race.
		Assert.Equal (2, Pref ("KnockOutLevel"));
		Frames (1);
		Assert.False (Obj ("Bike5").activeSelf);
		Click ("checkGUI/Pause");
		Click ("PDialogue/Menu");
		Assert.Equal ("MainMenu", Engine.loadedScene);
	}

	[Fact]
	public void DashboardShowsGearRevsAndSpeedOnlyWhileRacing ()
	{
		Open ("Scene", false, ("Knockout", 1), ("World", 1));
		Frames (2);
		// The tachometer is hidden for the first frames and shown after 250.
		Assert.False (Shows ("tachoMeter"));
		Frames (250);
		Assert.True (Shows ("tachoMeter") && Shows ("N"));
		MotorControl bike = Get<MotorControl> ("Player");
		Get<Rigidbody> ("Player").velocity = new Vector3 (0, 0, 10);
		Frames (30);
		// 10 units per second times 3.6 gives the "36" shown, in gear 1.
		Assert.True (Shows ("36") && Shows ("1"));
		// The needle angle is motorRPM / 20 − 115, clamped to ±130. For example, 3000 rpm gives
		// 150 − 115 = 35 degrees.
		Assert.Equal (Mathf.Clamp (bike.motorRPM / 20 - 115, -130, 130), Drawn ("arrow").angle, 2);
		Get<Rigidbody> ("Player").velocity = Vector3.zero;
		Engine.Axis ("Vertical", -1);
		Frames (10);
		Assert.Equal (0, bike.currentGear);
		// Moving backwards at 3 units per second shows "R".
		Get<Rigidbody> ("Player").velocity = new Vector3 (0, 0, -3);
		Frames (2);
		Assert.True (Shows ("R"));
	}

	[Fact]
	public void PlayerBikeSteersThrottlesBrakesAndBoostsFromTheControls ()
	{
		Race (("Knockout", 1), ("World", 1), ("Speed", 700), ("Brake", 650), ("Power", 0.5f));
		MotorControl bike = Get<MotorControl> ("Player");
		WheelCollider[] wheels = Obj ("Player").GetComponentsInChildren<WheelCollider> ();
		Engine.Axis ("Horizontal", 0.5f);
		Engine.Tilt (0.8f);
		Frames (3);
		// Stick 0.5 plus tilt 0.8 adds up to 1.3, and the test expects SteerInput to be exactly 1.
		Assert.Equal (1, bike.SteerInput);
		Assert.True (wheels [0].steerAngle > 0);
		Engine.Axis ("Horizontal", 0);
		Engine.Tilt (-0.5f);
		Frames (3);
		// Tilt alone sets SteerInput, so −0.5 comes through unchanged.
		Assert.Equal (-0.5f, bike.SteerInput, 3);
		Engine.Tilt (0);
		Engine.Axis ("Vertical", 1);
		Frames (10);
		Assert.True (wheels [1].motorTorque > 0);
		Get<Rigidbody> ("Player").velocity = new Vector3 (0, 0, 30);
		Engine.HoldKey (KeyCode.Space, true);
		Frames (3);
		Assert.True (bike.brake);
		// Braking at speed drives the rear wheel with minus the Brake pref, which is −650 here.
		Assert.Equal (-650, wheels [1].motorTorque);
		Engine.HoldKey (KeyCode.Space, false);
		Get<Rigidbody> ("Player").velocity = new Vector3 (0, 0, 5);
		Rect booster = Get<CoinAct> ("Player").BoosterRect;
		Engine.Hold (booster.x + booster.width / 2, booster.y + booster.height / 2);
		Frames (5);
		// Holding the booster raises curTorque from 100 to 150 and makes the exhaust emit more.
		// Thirty frames after release it is back to 100, and LeftShift gives the same boost.
		Assert.Equal (150, bike.curTorque);
		Assert.True (Get<ParticleSystem> ("Player/Exhaust1").emissionRate > 10);
		Engine.Release ();
		Frames (30);
		Assert.Equal (100, bike.curTorque);
		Engine.HoldKey (KeyCode.LeftShift, true);
		Frames (5);
		Engine.HoldKey (KeyCode.LeftShift, false);
		Assert.Equal (150, bike.curTorque);
	}

	[Fact]
	public void PlayerProgressWalksThePositionPointsAndWrapsAtTheLast ()
	{
		Race (("Knockout", 1), ("World", 2));
		MotorControl bike = Get<MotorControl> ("Player");
		for (int k = 1; k <= 12; k++) {
			Place ("Player", Point (k, "Position2"));
			Frames (3);
			// Position2 has 12 points, so reaching point 12 wraps currentWaypoint to 0.
			Assert.Equal (k % 12, bike.currentWaypoint);
		}
	}

	[Fact]
	public void RiderCrashesOnTheWallRecoversAtItsPointAndCountsLaps ()
	{
		Race (("Knockout", 1), ("World", 1), ("LapsNo", 3));
		MotorAnimation rider = Get<MotorAnimation> ("Player");
		MotorControl bike = Get<MotorControl> ("Player");
		Place ("Player", Point (1));
		Frames (3);
		Crash ("Player");
		Frames (1);
		Assert.True (bike.crash && rider.stop && Obj ("Player/Ragdoll").activeSelf);
		Assert.False (Shows ("tachoMeter"));
		// After 130 frames the rider is up again at the next point, Point (2), one unit short on
		// z.
		Frames (130);
		Assert.False (bike.crash || rider.stop || Obj ("Player/Ragdoll").activeSelf);
		Vector3 at = Obj ("Player").transform.position;
		Assert.Equal (Point (2).x, at.x, 2);
		Assert.Equal (Point (2).z - 1, at.z, 2);
		Lap ("Player");
		// The first Lap call does not show LapText. The second makes lap 2 and shows "Lap 1
		// Complete" for under 130 frames.
		Assert.False (Obj ("LapText").activeSelf);
		Lap ("Player");
		Assert.Equal (2, Get<Common> ("Player").lap);
		Assert.Equal ("Lap 1 Complete", Get<GUIText> ("LapText").text);
		Assert.True (Obj ("LapText").activeSelf);
		Frames (130);
		Assert.False (Obj ("LapText").activeSelf);
	}

	[Fact]
	public void BeatTheTimeLapAddsTimeToTheClock ()
	{
		Race (("Knockout", 2), ("World", 1), ("LapsNo", 2));
		Lap ("Player");
		// The earlier lap adds time, so this race is still Idle after 360 frames. Without the lap,
		// the same mode ends after 250 frames.
		Frames (6 * 60);
		Assert.Equal ("Idle", Get<CoinAct> ("Player").race_mode);
	}

	[Fact]
	public void RivalFollowsWaypointsBrakesForTurnsAndHurdlesStopsAndRecovers ()
	{
		Race (("Knockout", 1), ("World", 1));
		OpponentMotorControll1 rival = Get<OpponentMotorControll1> ("Bike1");
		Assert.False (rival.brake);
		for (int k = 1; k <= 12; k++) {
			Place ("Bike1", Point (k, "WayPointsContainer1"));
			Frames (3);
			Assert.Equal (k % 12, rival.currentWaypoint);
		}
		// At (60, 0, 0) the rival brakes and shifts for the turn. At (200, 0, −20) it hits a
		// hurdle and stops shifting.
		Place ("Bike1", new Vector3 (60, 0, 0));
		Frames (3);
		Assert.True (rival.brake);
		Assert.True (rival.shift);
		Place ("Bike1", new Vector3 (200, 0, -20));
		Frames (3);
		Assert.True (rival.hurdelHit);
		Assert.False (rival.shift);
		Place ("Bike1", Point (3));
		// The respawn point is read before the crash. The rival is expected back at its x and one
		// unit short on z.
		Vector3 respawn = rival.waypointsPos [rival.currentWaypointPos].position;
		Crash ("Bike1");
		Assert.True (rival.crash && Obj ("Bike1/Ragdoll").activeSelf);
		Frames (130);
		Assert.False (rival.crash || Obj ("Bike1/Ragdoll").activeSelf);
		Assert.Equal (respawn.x, Obj ("Bike1").transform.position.x, 2);
		Assert.Equal (respawn.z - 1, Obj ("Bike1").transform.position.z, 2);
		Lap ("Bike1", 3);
		Assert.True (rival.stop && rival.brake);
	}

	[Fact]
	public void CrashedRivalsHoldStillForTwoSecondsThenRespawnAtTheirPoint ()
	{
		Race (("Knockout", 1), ("World", 1));
		OpponentMotorControll3 rival = Get<OpponentMotorControll3> ("Bike3");
		Crash ("Bike1");
		Crash ("Bike3");
		Frames (60);
		// Partway through the wait, a crashed rival's rear wheel still holds 200 of brake torque.
		Assert.Equal (200, Obj ("Bike1").GetComponentsInChildren<WheelCollider> () [1].brakeTorque);
		Assert.True (rival.crash && Obj ("Bike3/Ragdoll").activeSelf);
		Vector3 respawn = rival.waypointsPos [rival.currentWaypointPos].position;
		Frames (70);
		Assert.False (rival.crash || Obj ("Bike3/Ragdoll").activeSelf);
		Assert.Equal (respawn.x, Obj ("Bike3").transform.position.x, 2);
		Assert.Equal (respawn.z - 1, Obj ("Bike3").transform.position.z, 2);
	}

	// Something other than a hurdle within 30 units ahead of the bike's own nose turns the front
	// wheel 0.2 of full lock further.
	[Theory]
	[InlineData ("Bike2")]
	[InlineData ("Bike3")]
	public void RivalsSteerHarderAtWhatIsAheadOfTheirNose (string bike)
	{
		Race (("Knockout", 1), ("World", 1));
		// A yaw of 90 points the nose along +x, so the rock at x 310 is 10 units ahead. Six
		// degrees for 0.2 of lock means full lock is 30.
		Obj (bike).transform.eulerAngles = new Vector3 (0, 90, 0);
		Obj (bike).transform.position = new Vector3 (300, 0.01f, 300);
		WheelCollider front = Obj (bike).GetComponentsInChildren<WheelCollider> () [0];
		Frames (120);
		float clear = front.steerAngle;
		new GameObject ("Rock").AddComponent<BoxCollider> ().transform.position = new Vector3 (310, 0.5f, 300);
		Frames (120);
		Assert.Equal (6, Mathf.Abs (front.steerAngle - clear), 1);
	}

	[Fact]
	public void CameraViewsCycleByKeyAndButtonWidenWithSpeedAndTheMirrorLooksBack ()
	{
		Race (("Knockout", 1), ("World", 1));
		Assert.Equal (0, MotorCamera.Switch);
		Key (KeyCode.C);
		Frames (1);
		Assert.Equal (1, MotorCamera.Switch);
		// View 1 puts the main camera at the player's View1 child. CameraStyle taps cycle 1, 2 and
		// back to 0.
		Assert.True (Near (Obj ("Player/View1").transform.position, Obj ("Main Camera").transform.position));
		Tap ("CameraStyle");
		Assert.Equal (2, MotorCamera.Switch);
		Tap ("CameraStyle");
		Assert.Equal (0, MotorCamera.Switch);
		// 100 / 3.6 units per second shows as 100 on the speed readout and is expected to give a
		// 40-degree field of view.
		Get<Rigidbody> ("Player").velocity = new Vector3 (0, 0, 100 / 3.6f);
		Frames (2);
		Assert.Equal (40, Get<Camera> ("Main Camera").fieldOfView, 1);
		Assert.Equal (180, Obj ("Player/Mirror").transform.localEulerAngles.y, 1);
	}

	[Fact]
	public void PlayersBikeWearsTheMaterialPickedInTheMenu ()
	{
		Open ("Scene", false, ("BIKE", 2), ("World", 1));
		// BIKE 2 selects the material named bike3.
		Assert.Equal ("bike3", Get<MeshRenderer> ("Player").material.name);
	}
}
