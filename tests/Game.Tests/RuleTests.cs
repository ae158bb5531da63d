/*
 * Checks game rules using the same Play helpers: which Knockout places pass and what they pay, how
 * many rivals each mode and level fields, what shop upgrades cost and where they stop, how the
 * Speed upgrade limits rear-wheel drive, and how long manual gear shifts are blocked.
 */
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
	// Knockout needs place 6 - level or better, first from level 5 on; rivals past the level's
	// cut-off do not count, and the first three places pay 10000, 7000 and 4000.
	[Theory]
	[InlineData (1, 0)]
	[InlineData (2, 0)]
	[InlineData (3, 4000)]
	[InlineData (4, 7000)]
	[InlineData (5, 10000)]
	[InlineData (6, 10000)]
	public void KnockoutPassesAtSixLessTheLevelAndPaysByPlace (int level, int pay)
	{
		// For example, level 1 gives place 5, level 3 gives place 3, and levels 5 and 6 both give
		// place 1.
		int place = System.Math.Max (1, 6 - level);
		foreach (bool pass in new[] { true, false }) {
			Race (("Knockout", 1), ("KnockOutLevel", level), ("World", 1), ("LapsNo", 2));
			// Passing puts place − 1 rivals ahead and failing puts place rivals ahead. Bike place
			// + 1 also laps, but it sits past the level's rivals and must not count.
			int ahead = pass ? place - 1 : place;
			for (int i = 1; i <= 5; i++)
				if (i <= ahead || i == place + 1)
					Lap ("Bike" + i, 4);
			Lap ("Player", 3);
			Frames (1);
			Assert.Equal (ahead + 1, Get<Common> ("Player").position);
			Assert.Equal (pass ? "LevelComplete" : "GameOver", Get<CoinAct> ("Player").race_mode);
			Assert.Equal (pass ? pay : 0, Pref ("Cash"));
		}
	}

	[Theory]
	[InlineData (1, 3, 3)]
	[InlineData (1, 5, 1)]
	[InlineData (2, 1, 0)]
	public void KnockoutLevelsDropRivalsFromTheBackAndBeatTheTimeRacesAlone (int mode, int level, int rivals)
	{
		// Level 3 keeps Bike1 to Bike3 and level 5 keeps only Bike1. Mode 2 has no rivals and no
		// Arrow, and World 3 uses hurdelTrack3.
		Open ("Scene", false, ("Knockout", mode), ("KnockOutLevel", level), ("World", 3));
		for (int i = 1; i <= 5; i++)
			Assert.Equal (i <= rivals, Obj ("Bike" + i).activeSelf);
		Assert.True (Obj ("hurdelTrack3").activeSelf);
		Assert.False (Obj ("hurdelTrack1").activeSelf);
		Assert.Equal (mode != 2, Obj ("Arrow").activeSelf);
	}

	[Theory]
	[InlineData (1, "Brake", 5000, 650, 900)]
	[InlineData (2, "Power", 10000, 0.2f, 1)]
	public void ShopPricesStepsAndCaps (int button, string key, int price, float bought, float cap)
	{
		// Button 1 sells Brake for 5000, setting it to 650. Button 2 sells Power for 10000,
		// setting it to 0.2. Once a value is at its cap, another tap keeps all the cash.
		Open ("MainMenu", true, ("Cash", price));
		Tap ("help");
		Tap ("level3", button);
		Assert.Equal (0, Pref ("Cash"));
		Assert.Equal (bought, key == "Power" ? PlayerPrefs.GetFloat (key) : Pref (key), 3);
		PlayerPrefs.SetInt ("Cash", price * 10);
		if (key == "Power")
			PlayerPrefs.SetFloat (key, cap);
		else
			PlayerPrefs.SetInt (key, (int)cap);
		Tap ("level3", button);
		Assert.Equal (price * 10, Pref ("Cash"));
	}

	// With a little throttle the rear wheel is driven only below Speed * 10 * throttle revs.
	[Theory]
	[InlineData (700, false)]
	[InlineData (800, true)]
	public void SpeedUpgradeRaisesTheRevsTheRearWheelIsDrivenTo (int speed, bool driven)
	{
		Race (("Knockout", 1), ("World", 1), ("Speed", speed));
		Engine.Axis ("Vertical", 0.05f);
		// Speed × 10 × 0.05 gives 350 revs at 700 and 400 at 800. This velocity is expected to
		// fall between the two, so only Speed 800 still drives the wheel.
		Get<Rigidbody> ("Player").velocity = new Vector3 (0, 0, 375 * (float)System.Math.PI / 60);
		Frames (120);
		Assert.Equal (driven, Obj ("Player").GetComponentsInChildren<WheelCollider> () [1].motorTorque > 0);
	}

	[Fact]
	public void GearShiftsWaitASecondAfterAnUpshiftAndATenthAfterADownshift ()
	{
		Race (("Knockout", 1), ("World", 1));
		MotorControl bike = Get<MotorControl> ("Player");
		// Manual mode lets PageUp and PageDown shift. An upshift from gear 1 blocks the next
		// upshift and downshift until 60 frames pass. A downshift blocks further downshifts for 6
		// frames.
		bike.automatic = false;
		Key (KeyCode.PageUp);
		Assert.Equal (2, bike.currentGear);
		Key (KeyCode.PageUp);
		Key (KeyCode.PageDown);
		Assert.Equal (2, bike.currentGear);
		Frames (60);
		Key (KeyCode.PageDown);
		Key (KeyCode.PageDown);
		Assert.Equal (1, bike.currentGear);
		Frames (6);
		Key (KeyCode.PageDown);
		Assert.Equal (0, bike.currentGear);
	}
}
