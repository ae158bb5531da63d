/*
 * Runs the HUD and flow of a single race through one string state, race_mode, which moves between
 * Idle, Pause, LevelComplete and GameOver. Start reads the race settings from PlayerPrefs, sizes
 * the GUI rectangles from the screen and sets the opponent count shown on the HUD. Update enlarges
 * touched buttons, toggles pause on Escape, and reads lap and position from the Common component
 * on the same object to decide the finish, the best time and the next unlocked level. OnGUI draws
 * the HUD while Idle and, in the other states, opens the matching dialogue once, shows ads and
 * adds the prize to the saved cash.
 */
using UnityEngine;

public class CoinAct : MonoBehaviour
{
	private Texture2D pauseDialogue;
	private Texture2D completeDialogue;
	private Texture2D overDialogue;
	/// <summary>
	/// Drawn as the booster button in OnGUI; Update swaps it between its normal size and a slightly
	/// larger one while a touch is inside it.
	/// </summary>
	public  Rect BoosterRect;
	GUIStyle labels = new GUIStyle(), pauseStyle = new GUIStyle(), resumeStyle = new GUIStyle(), newGameStyle = new GUIStyle(), nextStyle = new GUIStyle(), menuStyle = new GUIStyle(),dumyStyle = new GUIStyle();
	Rect dpGrp, timePos, coinGPos, pausePos, grpRect, pauseDialoguePos, resumePos, menuPos, newGamePos;
	float w, h;
	public int cash = 0;
	int TotalCash = 0;
	AudioClip click;
	int timeLeft;
	int a;
	int totalOpp;
	/// <summary>
	/// pauseBoolean is true while the pause dialogue has not yet been opened for the current pause;
	/// ResumeButton and the Escape resume path set it back to true.
	/// </summary>
	bool levelComplete = true, pauseBoolean = true;
	int klevel = 1;
	int level = 1;
	public GUIStyle BoosterStyle = new GUIStyle();
	public string race_mode = "Idle";
	/// <summary>
	/// Time.time at race start; the HUD timer and the best-time checks get elapsed seconds as
	/// Time.time minus this value.
	/// </summary>
	public static float time = 0;
	public GameObject normalGUI, checkGUI, mainGUI;
	/// <summary>
	/// One-shot guard shared by LevelComplete and GameOver, so the dialogue, the ad roll and the
	/// cash deposit happen on the first OnGUI pass only; only a scene load resets it.
	/// </summary>
	private bool isDeathAds = true;
	public GameObject PDialogue, GameOverDialog, LevelClearedDialog;
	void Start ()
	{
		GoogleMobileAdsDemoScript.HideBanner();
		race_mode = "Idle";
		TotalCash = PlayerPrefs.GetInt ("Cash");
		// Time.timeScale is global, so a scene reloaded from a paused state would stay frozen
		// without this reset.
		Time.timeScale = 1;
		transform.GetComponent<Common> ().lap = 0;
		w = Screen.width;
		h = Screen.height;
		labels.normal.textColor = new Color (0, 0, 0, 1);
		labels.fontSize = GetFontSize (27);
		labels.fontStyle = FontStyle.Bold;
		BoosterStyle.normal.background = Resources.Load ("boost") as Texture2D;
		BoosterStyle.active.background = Resources.Load ("boostpressed") as Texture2D;
		// A Knockout value of 2 selects normalGUI; every other value selects checkGUI.
		if (PlayerPrefs.GetInt ("Knockout") != 2) {
			checkGUI.SetActive(true);
		} else {
			normalGUI.SetActive(true);
		}
		// A square whose side is half the screen width; HUD label sizes are fractions of it. On a
		// 1280x720 screen it is 640x640 at (25.6, 14.4).
		dpGrp = new Rect (w * 0.02f, h * 0.02f, w * 0.5f, w * 0.5f);
		timePos = new Rect (0, dpGrp.height * 0.12f, dpGrp.width * 0.4f, dpGrp.width * 0.1f);
		coinGPos = new Rect (Screen.width * 0.51f, Screen.height * 0.02f, Screen.width * 0.2f, Screen.height * 0.2f);
		pausePos = new Rect (0, h * 0.035f, w * 0.38f, w * 0.14f);
		grpRect = new Rect (0, 0, w, h);
		pauseDialoguePos = new Rect (Screen.width * 0.05f, 0.2f * Screen.height, Screen.width * 0.9f, Screen.height * 0.6f);
		resumePos = new Rect (grpRect.width * 0.385f, grpRect.height * 0.35f, grpRect.width * 0.22f, grpRect.width * 0.0575f);
		menuPos = new Rect (grpRect.width * 0.385f, grpRect.height * 0.46f, grpRect.width * 0.22f, grpRect.width * 0.0575f);
		newGamePos = new Rect (grpRect.width * 0.385f, grpRect.height * 0.57f, grpRect.width * 0.22f, grpRect.width * 0.0575f);
		// Sized from screen height so it stays square: on a 720-high screen it is 180x180, placed
		// at 80% of the width and 194.4 px above the bottom.
		BoosterRect = new Rect (Screen.width * 0.8f, Screen.height - Screen.height * 0.27f, Screen.height * 0.25f, Screen.height * 0.25f);
		level = PlayerPrefs.GetInt ("LevelSelected");
		klevel = PlayerPrefs.GetInt ("KnockOutLevel");
		// Knockout 0 races two bikes; Knockout 1 uses 7 - klevel for klevel 1 to 6, so klevel 3
		// gives 4. Any other value leaves totalOpp at 0.
		if (PlayerPrefs.GetInt ("Knockout") == 0) {
			totalOpp = 2;
		} else if (PlayerPrefs.GetInt ("Knockout")== 1) {
			if (klevel == 1) {
				totalOpp = 6;
			}
			if (klevel == 2) {
				totalOpp = 5;
			}
			if (klevel == 3) {
				totalOpp = 4;
			}
			if (klevel == 4) {
				totalOpp = 3;
			}
			if (klevel == 5) {
				totalOpp = 2;
			}
			if (klevel == 6) {
				totalOpp = 1;
			}
		}
		// With sound on the click clip is loaded here; with sound off it stays unloaded until
		// Update finds sound switched on.
		if (PlayerPrefs.GetInt ("soundOff") == 0) {
			this.audio.Play ();

			click = Resources.Load ("click") as AudioClip;
		} else {
			this.audio.Pause ();
		}
		time = Time.time;
	}

	void OnGUI ()
	{	

		// OnGUI can run more than once per frame, which is why the Pause and end states rely on
		// the pauseBoolean and isDeathAds flags for their one-time actions.
		switch(race_mode) {
		case "Idle":
			GUI.BeginGroup (new Rect (0, 0, Screen.width, Screen.height));
			
			if (GUI.Button (BoosterRect, "", BoosterStyle)) {

			}
			// This HUD shows lap / lap target, position / totalOpp, the saved cash read at Start,
			// and the race timer.
			if (PlayerPrefs.GetInt ("Knockout") != 2) {
				int aa;
				
				if (PlayerPrefs.GetInt ("Knockout") == 1) {
					// The lap target is LapsNo in knockout mode and 2 otherwise.
					aa = PlayerPrefs.GetInt ("LapsNo");
				} else {
					aa = 2;
				}
				GUI.Label (new Rect (Screen.width - dpGrp.width * 0.12f, dpGrp.height * 0.07f, dpGrp.width * 0.1f, dpGrp.width * 0.1f), "" + this.transform.GetComponent<Common> ().lap + " / " + aa, labels);
				GUI.Label (new Rect (Screen.width - dpGrp.width * 0.12f, dpGrp.height * 0.33f, dpGrp.width * 0.1f, dpGrp.width * 0.1f), "" + this.transform.GetComponent<Common> ().position +" / "+totalOpp , labels);
				GUI.Label (new Rect (Screen.width - dpGrp.width * 0.12f, dpGrp.height * 0.2f, dpGrp.width * 0.1f, dpGrp.width * 0.1f), "" + TotalCash, labels);
				// For an elapsed time of 125.37 s this gives minute 2, seconds 5 and tenth 3,
				// displayed as "02:05:3".
				int minute = (int)((Time.time - time) / 60f);
				int seconds = (int)((Time.time - time) % 60f);
				int tenthSecond = (int)(((Time.time - time) * 10) % 10);
				string timer;
				// While Common.brake is set the timer shows zeros instead of the elapsed time.
				if (!this.transform.GetComponent<Common> ().brake) {
					timer = minute.ToString ("00") + ":" + seconds.ToString ("00") + ":" + tenthSecond.ToString ("0");
				} else {
					timer = "00:00:0";

				}
				GUI.Label (coinGPos, timer, labels);
			} else {
				// Knockout 2 shows ObjectController.localTime instead of time since Start, and
				// only cash besides it.
				int minute = (int)(ObjectController.localTime / 60f);
					int seconds = (int)(ObjectController.localTime % 60f);
					int tenthSecond = (int)((ObjectController.localTime * 10) % 10);
					string timer = minute.ToString ("00") + ":" + seconds.ToString ("00") + ":" + tenthSecond.ToString ("0");
				GUI.Label (coinGPos, timer, labels);
				GUI.Label (new Rect (Screen.width - dpGrp.width * 0.12f, dpGrp.height * 0.08f, dpGrp.width * 0.1f, dpGrp.width * 0.1f), "" + TotalCash, labels);
			}
		
			GUI.EndGroup ();
			break;
		case "Pause":
			if (pauseBoolean) {
				PDialogue.SetActive(true);
				pauseBoolean = false;
				this.audio.volume = 0;
				GoogleMobileAdsDemoScript.ShowBanner();
				// Random.Range with ints returns 0 to 11, so values 8 to 11 show an interstitial:
				// 4 chances in 12.
				if(Random.Range(0,12)>7)
				{
					GoogleMobileAdsDemoScript.ShowInterstitial();
					GoogleMobileAdsDemoScript.RequestInterstitial();
				}
			}
			

			break;
		case "LevelComplete":
			// Prizes follow the finishing place: knockout pays 10000, 7000 or 4000 for places 1 to
			// 3, the other mode 1500 for first. Any other case leaves cash at its current value.
			if (PlayerPrefs.GetInt ("Knockout") == 1) {
				if (this.transform.GetComponent<Common>().position == 1) {
					cash = 10000;
				} else if (this.transform.GetComponent<Common>().position == 2) {
					cash = 7000;
				} else if (this.transform.GetComponent<Common>().position == 3) {
					cash = 4000;
				}
			} else if (PlayerPrefs.GetInt ("Knockout") == 0) {
				if (this.transform.GetComponent<Common>().position == 1) {
					cash = 1500;
				}
			}
			if(isDeathAds){
				LevelClearedDialog.SetActive(true);
				this.audio.volume = 0;
				isDeathAds = false;
				GoogleMobileAdsDemoScript.ShowBanner();
				// Values 7 to 11 pass, a 5 in 12 chance, and a new interstitial is requested after
				// showing one.
				if(Random.Range(0,12)>6)
				{
					GoogleMobileAdsDemoScript.ShowInterstitial();
					GoogleMobileAdsDemoScript.RequestInterstitial();
				}
				// Runs once per race because isDeathAds is cleared above.
				PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") + cash);
			}
			break;
		case "GameOver":
			// The music is paused and brake set on every pass; Update's restart check skips
			// GameOver, so the music stays paused.
			this.audio.Pause ();
			this.transform.GetComponent<Common>().brake = true;
			if(isDeathAds){
				GameOverDialog.SetActive(true);
				isDeathAds = false;
				// cash is assigned only in the LevelComplete branch, so here it adds whatever
				// value the field holds.
				PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") + cash);
			}
			break;
		default:
			// An unrecognised mode string falls back to Idle.
			race_mode = "Idle";
			break;
			
		}
	}
	void Update()
	{
		foreach (Touch touch in Input.touches) {
			if(touch.phase!=TouchPhase.Ended && touch.phase!=TouchPhase.Canceled) {
		     		// Touch positions have their origin at the bottom left, GUI rectangles at the
		     		// top left, so y is flipped before the Contains tests.
		     		Vector2 TouchPos=new Vector2(touch.position.x,Screen.height-touch.position.y);
				if (resumePos.Contains (TouchPos)) {
					// The pressed rectangle is 0.01 of the screen width wider and moved left by
					// half of that, so it grows evenly on both sides; its top edge stays put.
					resumePos = new Rect (grpRect.width * 0.385f - grpRect.width * 0.005f, grpRect.height * 0.35f, grpRect.width * 0.23f, grpRect.width * 0.0595f);
				} else {
					resumePos = new Rect (grpRect.width * 0.385f, grpRect.height * 0.35f, grpRect.width * 0.22f, grpRect.width * 0.0575f);
				}
				if (menuPos.Contains (TouchPos)) {
					menuPos = new Rect (grpRect.width * 0.385f - grpRect.width * 0.005f, grpRect.height * 0.46f, grpRect.width * 0.23f, grpRect.width * 0.0595f);
				} else {
					menuPos = new Rect (grpRect.width * 0.385f, grpRect.height * 0.46f, grpRect.width * 0.22f, grpRect.width * 0.0575f);
				}
				if (newGamePos.Contains (TouchPos)) {
					newGamePos = new Rect (grpRect.width * 0.385f - grpRect.width * 0.005f, grpRect.height * 0.57f, grpRect.width * 0.23f, grpRect.width * 0.0595f);
				} else {
					newGamePos = new Rect (grpRect.width * 0.385f, grpRect.height * 0.57f, grpRect.width * 0.22f, grpRect.width * 0.0575f);
				}
				if(BoosterRect.Contains(TouchPos))
				{
					BoosterRect=new Rect(Screen.width * 0.8f-Screen.height*0.01f, Screen.height - Screen.height * 0.28f, Screen.height * 0.27f, Screen.height *0.27f);
				}else{
					BoosterRect = new Rect (Screen.width * 0.8f, Screen.height - Screen.height * 0.27f, Screen.height * 0.25f, Screen.height * 0.25f);
				}
			} else {
				BoosterRect = new Rect (Screen.width * 0.8f, Screen.height - Screen.height * 0.27f, Screen.height * 0.25f, Screen.height * 0.25f);
				resumePos = new Rect (grpRect.width * 0.385f, grpRect.height * 0.35f, grpRect.width * 0.22f, grpRect.width * 0.0575f);
				menuPos = new Rect (grpRect.width * 0.385f, grpRect.height * 0.46f, grpRect.width * 0.22f, grpRect.width * 0.0575f);
				newGamePos = new Rect (grpRect.width * 0.385f, grpRect.height * 0.57f, grpRect.width * 0.22f, grpRect.width * 0.0575f);
			
			}
		}
		// The music is started again only once it has stopped, and not after the game-over pause.
		if (PlayerPrefs.GetInt ("soundOff") == 0) {
			if (!this.audio.isPlaying && race_mode != "GameOver")
				this.audio.Play ();

			click = Resources.Load ("click") as AudioClip;
		} else {
			this.audio.Pause ();
		}
		// Escape only toggles between Idle and Pause; the end states ignore it. Resuming restores
		// the music volume from the Volume preference.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (race_mode=="Idle") {
				Time.timeScale = 0;
				race_mode = "Pause";
				GoogleMobileAdsDemoScript.ShowBanner();
			} else if(race_mode.Equals( "Pause")){
				race_mode="Idle";
				Time.timeScale = 1.0f;
				pauseBoolean=true;
				this.audio.volume = PlayerPrefs.GetFloat("Volume");
				PDialogue.SetActive(false);
				GoogleMobileAdsDemoScript.HideBanner();
			}
		}
		if (PlayerPrefs.GetInt ("Knockout") == 1) {

			int world=PlayerPrefs.GetInt("World");
			// Best times are stored per world in whole seconds, truncated, from the frame the player
			// finishes. A stored 0 counts as no record yet.
			int bt = PlayerPrefs.GetInt ("BestTime"+world);
			int numberOfLaps = PlayerPrefs.GetInt ("LapsNo");
			if (this.transform.GetComponent<Common> ().lap >= numberOfLaps + 1) {
				if(bt ==0)
				{
					// Example: a stored 95 and a finish at 94.6 s gives 95 > 94.6, so 94 is
					// stored; a finish at 95.4 s leaves 95. On later frames the elapsed time only
					// grows, so the record is not rewritten.
					PlayerPrefs.SetInt("BestTime"+world,(int)(Time.time-time));
				}else if( bt> (Time.time - time)){
					PlayerPrefs.SetInt("BestTime"+world,(int)(Time.time-time));
				}
			}
			// The race finishes once lap reaches LapsNo + 1. The player then needs place 6 -
			// klevel or better: 5 at klevel 1, down to 1 at klevel 5 and every later level.
			if (this.transform.GetComponent<Common> ().lap >= numberOfLaps + 1) {
				// Setting brake also freezes the HUD timer at zeros.
				this.transform.GetComponent<Common> ().brake = true;
				if (klevel == 1) {
					if (this.transform.GetComponent<Common> ().position <= 5) {
						race_mode = "LevelComplete";
					} else {
						race_mode = "GameOver";
					}
				}
				if (klevel == 2) {
					if (this.transform.GetComponent<Common> ().position <= 4) {
						race_mode = "LevelComplete";
					} else {
						race_mode = "GameOver";
					}
				}
				if (klevel == 3) {
					if (this.transform.GetComponent<Common> ().position <=3) {
						race_mode = "LevelComplete";
					} else {
						race_mode = "GameOver";
					}
				}
				if (klevel == 4) {
					if (this.transform.GetComponent<Common> ().position <= 2 ) {
						race_mode = "LevelComplete";
					} else {
						race_mode = "GameOver";
					}
			
				}
				if (klevel >= 5) {
					if (this.transform.GetComponent<Common> ().position == 1) {
						race_mode = "LevelComplete";
					} else {
						race_mode = "GameOver";
					}
				}
			}
		} else if (PlayerPrefs.GetInt ("Knockout") == 0) {
			int world=PlayerPrefs.GetInt("World");
			int bt = PlayerPrefs.GetInt ("BestTime"+world);
			
			// The non-knockout race ends at lap 3; only first place wins.
			if (this.transform.GetComponent<Common> ().lap >= 3) {
				if(bt ==0)
				{
					PlayerPrefs.SetInt("BestTime"+world,(int)(Time.time-time));
				}else if( bt> (Time.time - time)){
					PlayerPrefs.SetInt("BestTime"+world,(int)(Time.time-time));
				}
			}
			if (this.transform.GetComponent<Common> ().lap >= 3) {
				if (this.transform.GetComponent<Common> ().position == 1) {
					race_mode = "LevelComplete";
					int leve=PlayerPrefs.GetInt("Level");
					// The unlocked level only rises: finishing level 4 with 7 already stored
					// leaves 7.
					if (leve< level+1){
						PlayerPrefs.SetInt ("Level", level + 1);
					}
				} else {
					race_mode = "GameOver";
				}
				this.transform.GetComponent<Common>().brake=true;
			}
			// This runs after the player check, so if an opponent also reaches lap 3 in the same
			// frame GameOver replaces LevelComplete, although the level unlock above has already
			// been saved.
			if (this.transform.GetComponent<Common> ().OppLap >=3) {
				this.transform.GetComponent<Common>().brake=true;
				race_mode = "GameOver";
			}
		}
	}
	int GetFontSize (int Ratio)
	{
		// Integer division of the smaller screen side: 720 / 27 gives 26.
		int fontSize = Mathf.Min (Screen.width, Screen.height) / Ratio;
		return fontSize;
	}
	/// <summary>
	/// Only the state changes here; OnGUI opens the pause dialogue and rolls the ad on its next
	/// pass.
	/// </summary>
	public void PauseButton ()
	{
		this.audio.PlayOneShot (click);
		a = timeLeft;
		Time.timeScale = 0;
		race_mode = "Pause";
	}

	/// <summary>
	/// Same steps as the Escape resume path in Update, plus the click sound.
	/// </summary>
	public void ResumeButton()
	{
		this.audio.PlayOneShot (click);
		race_mode = "Idle";
		Time.timeScale = 1;
		pauseBoolean = true;
		this.audio.volume = PlayerPrefs.GetFloat("Volume");
		PDialogue.SetActive(false);
		GoogleMobileAdsDemoScript.HideBanner();
	}
	/// <summary>
	/// Reloads the current scene; the timeScale reset keeps the new race from starting frozen after
	/// a pause.
	/// </summary>
	public void RestartButton()
	{
		this.audio.PlayOneShot (click);
		Application.LoadLevel (Application.loadedLevel);
		Time.timeScale = 1;
	}
	public void MenuButton()
	{
		this.audio.PlayOneShot (click);
		Application.LoadLevel ("MainMenu");
		Time.timeScale = 1;
	}
	/// <summary>
	/// Reloads the current scene with KnockOutLevel raised by one, which Start reads as klevel to
	/// pick the opponent count and finishing target.
	/// </summary>
	public void NextButton(){
		this.audio.PlayOneShot (click);
		Application.LoadLevel (Application.loadedLevel);
		PlayerPrefs.SetInt ("KnockOutLevel",klevel+1);
	}
}
