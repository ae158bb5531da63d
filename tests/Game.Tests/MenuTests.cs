/*
 * Drives the main menu in its two forms and checks what each choice leaves behind: saved
 * preferences, the scene loaded next, the sound state and the engine's log of quits and opened
 * pages. The first class runs the immediate-mode menu, finding controls by the names and rects the
 * last frame drew and pressing them with taps. The second runs the uGUI menu, whose buttons are
 * invoked directly and whose panels are read through activeSelf. Every test starts with Open,
 * which clears preferences and the log before loading the scene, so any preference a test needs is
 * set after Open or passed to it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Locates controls through Engine.drawn, so a control counts as shown only if the last frame drew
/// it.
/// </summary>
public class ImguiMenuTests : Play
{
	[Fact]
	public void FirstLaunchSeedsLevelUpgradesAndFullVolume ()
	{
		// No preferences are passed, so the menu sees a first launch and must write these starting
		// values itself.
		Open ("MainMenu", true);
		Assert.Equal (1, Pref ("Level"));
		Assert.Equal (700, Pref ("Speed"));
		Assert.Equal (600, Pref ("Brake"));
		Assert.Equal (0.1f, PlayerPrefs.GetFloat ("Power"));
		Assert.Equal (1, PlayerPrefs.GetFloat ("Volume"));
		Assert.Equal (1, Get<AudioSource> ("Bike").volume);
		// With the volume seeded at 1, the settings view shows the sound-on image.
		Tap ("sound");
		Assert.True (Shows ("s-on"));
	}

	[Fact]
	public void PlayOpensRaceModesBackReturnsAndEscapeAsksToQuit ()
	{
		Open ("MainMenu", true);
		Tap ("play");
		Assert.True (Shows ("knockout") && Shows ("singleRace") && Shows ("beatTime"));
		Assert.False (Shows ("play"));
		Tap ("back");
		Assert.True (Shows ("play"));
		// Escape on the main menu swaps the buttons for the quit dialog, and No brings them back.
		// Yes is recorded as "Quit" in the engine log.
		Key (KeyCode.Escape);
		Assert.True (Shows ("YesBtn"));
		Assert.False (Shows ("play"));
		Tap ("NoBtn");
		Assert.True (Shows ("play"));
		Assert.False (Shows ("YesBtn"));
		Key (KeyCode.Escape);
		Tap ("YesBtn");
		Assert.Contains ("Quit", Engine.log);
	}

	[Fact]
	public void KnockoutKeepsLapsWithinTwoToFiveAndNextStartsTheRace ()
	{
		Open ("MainMenu", true);
		Tap ("play");
		Tap ("knockout");
		// level1 lowers the lap count and level3 raises it. After a press of level1 the count
		// reads 2, and four presses of level3 stop at 5 rather than 2 + 4 = 6.
		Tap ("level1");
		Assert.True (Shows ("2"));
		for (int i = 0; i < 4; i++)
			Tap ("level3");
		Assert.True (Shows ("5"));
		// After touches the Next button is back where Awake put it.
		Assert.Equal (Screen.width * 0.89f - Screen.height * 0.15f, Drawn ("NextBtn").rect.x, 2);
		Tap ("NextBtn");
		Assert.Equal (5, Pref ("LapsNo"));
		Assert.Equal (1, Pref ("Knockout"));
		Assert.Equal (1, Pref ("KnockOutLevel"));
		// Knockout picks its own world, so only the range 1 to 3 is checked.
		Assert.InRange (Pref ("World"), 1, 3);
		Assert.Equal ("Scene", Engine.loadedScene);
	}

	[Fact]
	public void SingleRaceAndBeatTimeWorldButtonsSaveTheWorldAndStartTheRace ()
	{
		Open ("MainMenu", true);
		Tap ("play");
		Tap ("singleRace");
		// The button names and saved world numbers run in reverse: world3 saves World 1 and world1
		// saves World 3. Single race saves Knockout 0 and beat-time saves Knockout 2.
		Tap ("world3");
		Assert.Equal (0, Pref ("Knockout"));
		Assert.Equal (1, Pref ("World"));
		Assert.Equal ("Scene", Engine.loadedScene);
		Open ("MainMenu", true);
		Tap ("play");
		Tap ("beatTime");
		Tap ("world1");
		Assert.Equal (2, Pref ("Knockout"));
		Assert.Equal (3, Pref ("World"));
		Assert.Equal ("Scene", Engine.loadedScene);
	}

	[Fact]
	public void SettingsSliderSetsTheVolumeCloseSavesItAndZeroShowsSoundOff ()
	{
		Open ("MainMenu", true);
		Tap ("sound");
		// The slider rect is captured once and reused after reopening, which holds only while the
		// settings view draws the slider in the same place.
		Rect slider = Engine.drawn.First (d => d.kind == "Slider").rect;
		// A tap at the slider's middle gives a volume of about 0.5, and a tap at its left edge
		// gives 0. Two frames pass because a tap spans a press frame and a release frame.
		Engine.Tap (slider.x + slider.width / 2, slider.y + slider.height / 2);
		Frames (2);
		Assert.Equal (0.5f, Get<AudioSource> ("Bike").volume, 2);
		Tap ("CloseBtn");
		Assert.Equal (0.5f, PlayerPrefs.GetFloat ("Volume"), 2);
		Tap ("sound");
		Engine.Tap (slider.x, slider.y + slider.height / 2);
		Frames (2);
		Assert.True (Shows ("s-off"));
	}

	[Fact]
	public void ShopUpgradeTakesItsPriceAndIsRefusedWithoutCashOrAtTheCap ()
	{
		Open ("MainMenu", true);
		// Set after Open, which would otherwise clear it. The first drawn level3 is the speed
		// upgrade: 7000 cash buys it, leaving 0 cash and raising speed from 700 to 720.
		PlayerPrefs.SetInt ("Cash", 7000);
		Tap ("help");
		Tap ("level3", 0);
		Assert.Equal (0, Pref ("Cash"));
		Assert.Equal (720, Pref ("Speed"));
		// With 0 cash the second press is refused.
		Tap ("level3", 0);
		Assert.Equal (720, Pref ("Speed"));
		PlayerPrefs.SetInt ("Cash", 100000);
		PlayerPrefs.SetInt ("Speed", 800);
		// At speed 800 the upgrade is refused even with 100000 cash, and the cash stays untouched.
		Tap ("level3", 0);
		Assert.Equal (800, Pref ("Speed"));
		Assert.Equal (100000, Pref ("Cash"));
	}

	[Fact]
	public void MoreGamesOpensTheStorePage ()
	{
		Open ("MainMenu", true);
		Tap ("moreGames");
		Assert.Contains (Engine.log, l => l.StartsWith ("OpenURL https://play.google.com/store/search"));
	}
}

/// <summary>
/// Presses buttons through Click, which first asserts the button is active in the hierarchy, then
/// runs one frame so the menu's Update sees the result.
/// </summary>
public class UguiMenuTests : Play
{
	[Fact]
	public void KnockoutPathPicksLapsAndBikeThenGoSavesThemAndLoadsTheRace ()
	{
		Open ("MainMenu");
		Click ("Play");
		Assert.True (Obj ("ModeSelection").activeSelf);
		Assert.False (Obj ("MainMenuButtons").activeSelf);
		Click ("Knockout");
		Assert.Equal ("2", Get<Text> ("LapSelection/Lap").text);
		Assert.Equal (1, Pref ("Knockout"));
		// The lap count stays within 2 to 5: four Plus presses from 2 stop at 5, and four Minus
		// presses from 5 stop at 2. One more Plus then saves 3.
		for (int i = 0; i < 4; i++)
			Click ("Plus");
		Assert.Equal ("5", Get<Text> ("LapSelection/Lap").text);
		for (int i = 0; i < 4; i++)
			Click ("Minus");
		Assert.Equal ("2", Get<Text> ("LapSelection/Lap").text);
		Click ("Plus");
		Click ("LapSelection/Go");
		Assert.Equal (3, Pref ("LapsNo"));
		Assert.True (Obj ("BikeSelection").activeSelf);
		// Bikes wrap around: three Next presses land on bike1 and Prev from there gives bike3,
		// which Go saves as BIKE 2.
		for (int i = 0; i < 3; i++)
			Click ("BikeSelection/Next");
		Assert.Equal ("bike1", Get<MeshRenderer> ("Bike").material.name);
		Click ("BikeSelection/Prev");
		Assert.Equal ("bike3", Get<MeshRenderer> ("Bike").material.name);
		Click ("BikeSelection/Go");
		Assert.Equal (2, Pref ("BIKE"));
		Assert.Equal ("Scene", Engine.loadedScene);
	}

	[Fact]
	public void TrackPathStepsWithoutWrappingAndSavesTheWorld ()
	{
		Open ("MainMenu");
		Click ("Play");
		Click ("Single");
		Assert.Equal (0, Pref ("Knockout"));
		// Tracks do not wrap: Prev on the first track stays there, and three Next presses stop at
		// Track3 with only it active.
		Click ("TrackSelection/Prev");
		Assert.True (Obj ("Track1").activeSelf);
		for (int i = 0; i < 3; i++)
			Click ("TrackSelection/Next");
		Assert.True (Obj ("Track3").activeSelf);
		Assert.False (Obj ("Track1").activeSelf || Obj ("Track2").activeSelf);
		Click ("TrackSelection/Go");
		Assert.Equal (3, Pref ("World"));
		Assert.True (Obj ("BikeSelection").activeSelf);
	}

	[Fact]
	public void SoundButtonTogglesAndAMutedMenuGivesAMutedRace ()
	{
		Open ("MainMenu");
		Assert.Equal ("soundOn", Get<Image> ("Sound").sprite.name);
		Click ("Sound");
		Assert.Equal ("soundOff", Get<Image> ("Sound").sprite.name);
		Assert.True (AudioListener.pause);
		Assert.Equal (1, Pref ("soundOff"));
		Click ("Sound");
		Assert.False (AudioListener.pause);
		Assert.Equal (0, Pref ("soundOff"));
		// The third click leaves the menu muted, and the race's Player audio must then stay silent
		// through its first frames.
		Click ("Sound");
		Click ("Play");
		Click ("Knockout");
		Click ("LapSelection/Go");
		Click ("BikeSelection/Go");
		Frames (2);
		Assert.False (Get<AudioSource> ("Player").isPlaying);
	}

	[Fact]
	public void LevelLocksShowAndLockedLevelsStayShut ()
	{
		Open ("MainMenu");
		// With no Level preference only Level1 is unlocked. Clicking locked Level2 leaves the
		// panel open and saves nothing.
		Assert.Equal ("lock", Get<Image> ("Level2").sprite.name);
		Assert.Equal ("lock", Get<Image> ("Level3").sprite.name);
		Assert.Equal ("Level1", Get<Image> ("Level1").sprite.name);
		// Nothing in the scripts opens level selection; the scene's own wiring would.
		Obj ("LevelSelection").SetActive (true);
		Click ("Level2");
		Assert.True (Obj ("LevelSelection").activeSelf);
		Click ("Level1");
		Assert.Equal (1, Pref ("LevelSelected"));
		Assert.True (Obj ("BikeSelection").activeSelf);
		// Passing Level 2 unlocks Level2 but not Level3.
		Open ("MainMenu", false, ("Level", 2));
		Assert.Equal ("Level2", Get<Image> ("Level2").sprite.name);
		Assert.Equal ("lock", Get<Image> ("Level3").sprite.name);
		Obj ("LevelSelection").SetActive (true);
		Click ("Level2");
		Assert.Equal (2, Pref ("LevelSelected"));
	}

	[Fact]
	public void BackAndEscapeStepBackThroughPanelsAndTheQuitDialog ()
	{
		Open ("MainMenu");
		Key (KeyCode.Escape);
		Assert.True (Obj ("QuitDialog").activeSelf);
		Assert.False (Obj ("MainMenuButtons").activeSelf);
		Click ("No");
		Assert.True (Obj ("MainMenuButtons").activeSelf);
		Click ("Play");
		Click ("Knockout");
		Click ("LapSelection/Back");
		Assert.True (Obj ("ModeSelection").activeSelf);
		Assert.False (Obj ("LapSelection").activeSelf);
		Click ("Single");
		Click ("TrackSelection/Back");
		Assert.True (Obj ("ModeSelection").activeSelf);
		Assert.False (Obj ("TrackSelection").activeSelf);
		Key (KeyCode.Escape);
		Assert.True (Obj ("MainMenuButtons").activeSelf);
		Assert.False (Obj ("ModeSelection").activeSelf);
		// Both buttons only log the page they open and leave the menu as it is, so Escape then Yes
		// still reaches the quit.
		Click ("MoreApps");
		Click ("RateUs");
		Assert.Contains ("OpenURL https://play.google.com/store/apps/developer?id=Sample+Games", Engine.log);
		Assert.Contains ("OpenURL market://details?id=com.example.ultimatemotorbikerace", Engine.log);
		Key (KeyCode.Escape);
		Click ("Yes");
		Assert.Contains ("Quit", Engine.log);
	}
}
