/*
 * Drives a racing game's main-menu screens. Button handlers switch which panel GameObject is
 * active and write the player's choices (mode, track, laps, bike, level) into PlayerPrefs before
 * Go loads the race scene. Start reads saved sound and level progress, marks locked level buttons,
 * and syncs the sound button. From mode selection, a single race or time beat goes through track
 * selection, and knockout goes through lap selection; both then reach bike selection and Go.
 * Escape calls backButton, which steps back from whichever panel it finds active first.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuFunctions : MonoBehaviour {

	public GameObject MainMenuButtons;
	public GameObject QuitDialog;
	public GameObject Loading;
	public GameObject LevelSelection;
	public GameObject ModeSelection;
	public GameObject BikeSelection;
	public GameObject TrackSelection;
	public GameObject LapSelection;

	public GameObject soundButton;
	public Sprite soundOn;
	public Sprite soundOff;
	/// <summary>
	/// 0 means audio on and 1 means paused; it mirrors the "soundOff" pref.
	/// </summary>
	private int sound = 1;

	public Sprite lockImage;
	
	/// <summary>
	/// Highest unlocked level from the "Level" pref; SetLevelLocks reads it.
	/// </summary>
	private int level = 1;
	private int levelNo;

	public MeshRenderer bike;
	public Material[] bikeMat;
	/// <summary>
	/// Index into bikeMat of the bike shown; Go saves it as "BIKE".
	/// </summary>
	private int currentIndex;

	public GameObject[] Tracks;
	/// <summary>
	/// Index into Tracks of the visible track; the "World" pref stores it plus one.
	/// </summary>
	private int trackIndex;

	/// <summary>
	/// Lap count, kept within 2 to 5 by PlusButton and MinusButton.
	/// </summary>
	private int lapsNo = 2;

	// Use this for initialization
	void Start () 
	{
		// With no saved pref the default 0 starts with sound on.
		sound = PlayerPrefs.GetInt ("soundOff", 0);
		level = PlayerPrefs.GetInt ("Level", 1);
		SetLevelLocks ();
		
		if (sound == 0) 
		{
			soundButton.GetComponent<Image>().sprite = soundOn;
			AudioListener.pause = false;
		} 
		else 
		{
			soundButton.GetComponent<Image>().sprite = soundOff;
			AudioListener.pause = true;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// if backbutton is pressed
		if(Input.GetKeyDown(KeyCode.Escape)) 
		{
			backButton();
		}	
	}

	// main menu
	public void PlayButton()
	{
		MainMenuButtons.SetActive(false);
		ModeSelection.SetActive(true);
	}

	public void SingleRace()
	{
		ModeSelection.SetActive (false);
		TrackSelection.SetActive (true);
		// The "Knockout" pref records the mode: SingleRace writes 0, Knockout 1, TimeBeat 2.
		PlayerPrefs.SetInt ("KnockOutLevel", 0);
		PlayerPrefs.SetInt ("Knockout", 0);
	}

	public void TimeBeat()
	{
		PlayerPrefs.SetInt ("Knockout", 2);
		ModeSelection.SetActive (false);
		TrackSelection.SetActive (true);
	}

	public void Knockout()
	{
		PlayerPrefs.SetInt ("KnockOutLevel", 1);
		PlayerPrefs.SetInt ("Knockout", 1);
		// The int overload excludes the upper bound, so the world is 1, 2 or 3.
		int id = UnityEngine.Random.Range(1, 4);
		PlayerPrefs.SetInt ("World", id);
		PlayerPrefs.Save ();
		ModeSelection.SetActive (false);
		LapSelection.SetActive (true);
		// Finds the label by hierarchy path, so this path must match the scene layout.
		GameObject.Find ("Canvas/LapSelection/Lap").GetComponent<Text> ().text = lapsNo+ ""; 
	}

	public void MoreAppsButton()
	{
	    Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Games");
	}

	public void RateUsButton()
	{
	    Application.OpenURL("market://details?id=com.example.ultimatemotorbikerace");
	}
	/// <summary>
	/// Flips the flag, then applies the sprite, the listener pause state and the saved pref
	/// together.
	/// </summary>
	public void SoundButton()
	{
		if (sound == 0) {
			sound = 1;
		} else {
			sound = 0;
		}

		if (sound == 0) 
		{
			soundButton.GetComponent<Image>().sprite = soundOn;
			AudioListener.pause = false;
			PlayerPrefs.SetInt ("soundOff", 0);
			PlayerPrefs.Save();
		} 
		else 
		{
			soundButton.GetComponent<Image>().sprite = soundOff;
			AudioListener.pause = true;
			PlayerPrefs.SetInt ("soundOff", 1);
			PlayerPrefs.Save();
		}
	}

	// level buttons
	public void level1()
	{
		levelNo = 1;
		PlayerPrefs.SetInt ("LevelSelected", levelNo);
		LevelSelection.SetActive (false);
		BikeSelection.SetActive (true);
	}

	public void level2()
	{
		levelNo = 2;
		// GetInt with no default returns 0 for a missing key, so this level stays locked until
		// "Level" is saved.
		if (PlayerPrefs.GetInt ("Level") > 1) {
			PlayerPrefs.SetInt ("LevelSelected", levelNo);
			LevelSelection.SetActive (false);
			BikeSelection.SetActive (true);
		}
	}

	public void level3()
	{
		levelNo = 3;
		if (PlayerPrefs.GetInt ("Level") > 2) {
			PlayerPrefs.SetInt ("LevelSelected", levelNo);
			LevelSelection.SetActive (false);
			BikeSelection.SetActive (true);
		}
	}







	// back buttons
	public void backButton()
	{
		// Checks run in this order and only the first active panel is handled.
		if (MainMenuButtons.activeSelf) 
		{
			QuitDialog.SetActive (true);
			MainMenuButtons.SetActive (false);
		}

		else if (LevelSelection.activeSelf) 
		{
			ModeSelection.SetActive (true);
			LevelSelection.SetActive (false);
		}

		else if (ModeSelection.activeSelf) 
		{
			MainMenuButtons.SetActive (true);
			ModeSelection.SetActive (false);
		}

		else if (QuitDialog.activeSelf) 
		{
			MainMenuButtons.SetActive (true);
			QuitDialog.SetActive (false);
		}

		else if (BikeSelection.activeSelf) 
		{
			BikeSelection.SetActive (false);
			ModeSelection.SetActive (true);
		}

		else if (LapSelection.activeSelf) 
		{
			LapSelection.SetActive (false);
			ModeSelection.SetActive (true);
		}

		else if (TrackSelection.activeSelf) 
		{
			TrackSelection.SetActive (false);
			ModeSelection.SetActive (true);
		}

	}

	public void NextButton()
	{
		// Wraps forward: with 3 materials, index 2 becomes -1 and then 0.
		if (currentIndex == bikeMat.Length - 1) {
			currentIndex = -1;
		}
		currentIndex++;
		bike.material = bikeMat[currentIndex];
	}

	public void PrevButton()
	{
		// Wraps backward: index 0 becomes Length, then Length - 1, the last material.
		if (currentIndex == 0) {
			currentIndex = bikeMat.Length;
		}
		currentIndex--;
		bike.material = bikeMat[currentIndex];
	}

	public void TrackNext()
	{
		// Stops at either end instead of wrapping, so exactly one track stays active.
		if (trackIndex != Tracks.Length - 1) {
			Tracks[trackIndex].SetActive(false);
			trackIndex++;
			Tracks[trackIndex].SetActive(true);
		} 
	}
	
	public void TrackPrev()
	{
		if (trackIndex != 0) {
			Tracks[trackIndex].SetActive(false);
			trackIndex--;
			Tracks[trackIndex].SetActive(true);
		} 
	}

	public void PlusButton()
	{
		if (lapsNo < 5) {
			lapsNo++;
			GameObject.Find("Canvas/LapSelection/Lap").GetComponent<Text>().text = lapsNo + "";
		}
	}

	public void MinusButton()
	{
		if (lapsNo > 2) {
			lapsNo--;
			GameObject.Find("Canvas/LapSelection/Lap").GetComponent<Text>().text = lapsNo + "";
		}
	}

	// yes for exit
	public void yesButton()
	{
		Application.Quit();
	}

	// no for exit
	public void noButton()
	{
		MainMenuButtons.SetActive (true);
		QuitDialog.SetActive (false);
	}

	/// <summary>
	/// Swaps in the lock sprite by child name for buttons above the unlocked level; level 3 or
	/// higher changes nothing.
	/// </summary>
	void SetLevelLocks()
	{
		if (level == 1)
		{
			LevelSelection.transform.FindChild("Level2").GetComponent<Image>().sprite = lockImage;
			LevelSelection.transform.FindChild("Level3").GetComponent<Image>().sprite = lockImage;
		}
		
		else if (level == 2)
		{
			LevelSelection.transform.FindChild("Level3").GetComponent<Image>().sprite = lockImage;
		}

	}

	public void LapGoNext()
	{
		PlayerPrefs.SetInt ("LapsNo", lapsNo);
		LapSelection.SetActive (false);
		BikeSelection.SetActive (true);
	}

	public void TrackGoNext()
	{
		// Stored one-based, matching the 1 to 3 range Knockout picks.
		PlayerPrefs.SetInt ("World", trackIndex+1);
		print ("track loading" + (trackIndex + 1));
		PlayerPrefs.Save ();
		TrackSelection.SetActive (false);
		BikeSelection.SetActive (true);
	}

	public void Go()
	{
		PlayerPrefs.SetInt ("BIKE", currentIndex);
		// Loads the scene named "scene" after storing the bike choice.
		Application.LoadLevel ("scene");
	}
}
