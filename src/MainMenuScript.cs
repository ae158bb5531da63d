/*
 * Runs a game's front-end menu with Unity's immediate-mode GUI. Boolean panel flags decide what
 * OnGUI draws each frame, and both button clicks in OnGUI and Escape presses in Update switch them
 * to move between panels: the main screen, race mode, lap count, world pick, shop, settings and
 * the quit dialog. Awake builds every button rectangle from the screen size. Update enlarges a
 * rectangle while a touch rests on it, and Start seeds PlayerPrefs defaults and applies the saved
 * volume. The player's choices of mode, world, laps, upgrades and volume are written to
 * PlayerPrefs, and then the scene named "Scene" is loaded.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {
	/// <summary>
	/// Panel flags. OnGUI draws every panel whose flag is true, so a transition has to clear the
	/// old flag as well as set the new one, or two panels overlap.
	/// </summary>
	public bool mainSceen=true;
	public bool laps=false;
	public bool raceMode=false;
	public bool world=false;
	public bool setting=false;
	public bool shop=false;
	public bool soundBool=true;
	/// <summary>
	/// Its audio volume follows the saved or slider volume, in Start and in the settings panel.
	/// </summary>
	public GameObject bike;
	/// <summary>
	/// Shared label style. Awake sets its colour and size, but the laps and shop panels overwrite
	/// font, colour and size each time they draw.
	/// </summary>
	GUIStyle labels=new GUIStyle();
	public GUIStyle play;
	public GUIStyle sound;
	public GUIStyle moreGames;
	public GUIStyle share;
	public GUIStyle help;
	public GUIStyle knockout;
	public GUIStyle singleRace;
	public GUIStyle beatTime;
	public GUIStyle back;
	public GUIStyle NextBtn;
	public GUIStyle level1;
	public GUIStyle level3;
	public GUIStyle world1;
	public GUIStyle world2;
	public GUIStyle world3;
	public Texture2D levelMenu;
	public Texture2D RaceMenu;
	public Texture2D WorldMenu;
	public Texture2D SettingMenu;
	public Texture2D ShopMenu;
	public Texture2D OverMenu;
	/// <summary>
	/// Replaced every frame in Update, so any texture assigned in the inspector is overwritten by
	/// the loaded on or off icon.
	/// </summary>
	public Texture2D SoundOnOff;
	public Texture2D Speed;
	public Texture2D Power;
	public Texture2D Brake;
	public Texture2D dollar;
	public Texture2D bar;
	public GUIStyle YesBtn;
	public GUIStyle NoBtn;
	public GUIStyle sliderBackground;
	public GUIStyle thumbBackground;
	public GUIStyle CloseBtn;
	public Texture2D loading;
	public Texture2D Mid;
	/// <summary>
	/// Set after a scene load is requested, so OnGUI shows the loading texture.
	/// </summary>
	bool loadingBool=false;
	/// <summary>
	/// Shows the exit confirmation dialog. Escape on the main screen toggles it, and the No button
	/// clears it.
	/// </summary>
	bool QuitMenu=false;
	public Texture2D Title;
	bool isMenuAds=true;
	int levelNo;
	/// <summary>
	/// Holds 1, 2 or 3, the world written to the "World" pref.
	/// </summary>
	int worldNo;
	/// <summary>
	/// Screen-relative button rectangles. Awake builds them, and Update rebuilds them every frame a
	/// touch is present, at either an enlarged or a default size.
	/// </summary>
	Rect playBtn;
	Rect MoreBtn;
	Rect SoundBtn;
	Rect shareBtn;
	Rect SingleBtn;
	Rect KnockoutBtn;
	Rect TimeBeatBtn;
	Rect Level1Btn;
	Rect Level2Btn;
	Rect Level3Btn;
	Rect BackBtn;
	Rect YesRec;
	Rect NoRec;
	Rect helpRec;
	Rect NextRec;
	Rect CloseRect;
	Rect plusRec;
	/// <summary>
	/// Lap count shown on the laps panel. Its buttons keep it between 2 and 5, and it is saved as
	/// "LapsNo" on Next.
	/// </summary>
	int lapsNo=2;
	/// <summary>
	/// Volume in the range 0 to 1, read from the "Volume" pref and driven by the settings slider.
	/// </summary>
	float sliderValue;



	/// <summary>
	/// Runs after Awake. It prepares saved state and audio before the first frame.
	/// </summary>
	void Start() {

		loadingBool = false;


		// A missing key reads as 0, so on a fresh install this stores Level 1.
		if (PlayerPrefs.GetInt ("Level") <= 0) {
			
			PlayerPrefs.SetInt ("Level", 1);

		}
		// Loads the title texture from Resources, replacing any value assigned in the inspector.
		Title=Resources.Load("title")as Texture2D;
		if (isMenuAds) {
			isMenuAds = false;
		}

		// Makes the slider thumb a square 5% of the screen width, for example 96 by 96 on a
		// 1920-wide screen.
		thumbBackground.fixedHeight=Screen.width*0.05f;
		thumbBackground.fixedWidth=Screen.width*0.05f;
		// First run only. It seeds the upgrade stats at the base values the shop bars measure
		// from: Speed 700, Brake 600 and Power 0.1. The volume starts full.
		if (PlayerPrefs.GetInt ("NotFirstTime") == 0) {
			PlayerPrefs.SetInt ("NotFirstTime",1);
			PlayerPrefs.SetInt ("Brake",600);
			PlayerPrefs.SetFloat ("Power",0.1f);
			PlayerPrefs.SetInt ("Speed",700);
			PlayerPrefs.SetFloat ("Volume",1);

		}
		// Read after the seeding above, so a first run gets a volume of 1 rather than 0.
		sliderValue=PlayerPrefs.GetFloat("Volume");

		bike.audio.volume=sliderValue;
	}

	/// <summary>
	/// Resets every panel flag to the main screen and computes rectangles as fractions of the
	/// screen. Example for playBtn on 1920 by 1080: x 480, y 270 − 54 = 216, width 768, height 108.
	/// </summary>
	void Awake(){

		
		laps = false;
		mainSceen = true;
		raceMode = false;
		world = false;
		setting = false;
		playBtn = new Rect (Screen.width*0.25f, Screen.height*0.25f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
		// Each lower row of the main list moves 2% of the width further left, which staggers the
		// buttons.
		MoreBtn = new Rect (Screen.width*0.25f-Screen.width*0.02f, Screen.height*0.375f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
		SoundBtn = new Rect (Screen.width*0.25f-Screen.width*0.04f, Screen.height*0.5f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
		shareBtn = new Rect (Screen.width*0.25f-Screen.width*0.06f, Screen.height*0.625f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
		// Race-mode buttons use the same stagger from 27% of the width. Single sits lowest,
		// Knockout highest.
		SingleBtn = new Rect ( Screen.width*0.27f-Screen.width*0.06f, Screen.height*0.625f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
		KnockoutBtn = new Rect (Screen.width*0.27f-Screen.width*0.02f, Screen.height*0.375f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
		TimeBeatBtn = new Rect (Screen.width*0.27f-Screen.width*0.04f, Screen.height*0.5f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
		// The lap buttons are squares sized by width. Level2Btn sits between them and only holds
		// the lap-count label.
		Level1Btn = new Rect (Screen.width*0.25f-Screen.width*0.05f, Screen.height*0.5f-Screen.width*0.05f, Screen.width*0.1f, Screen.width*0.1f);
		Level2Btn = new Rect (Screen.width*0.5f-Screen.width*0.08f, Screen.height*0.43f-Screen.width*0.05f, Screen.width*0.1f, Screen.width*0.1f);
		Level3Btn = new Rect (Screen.width*0.75f-Screen.width*0.05f, Screen.height*0.5f-Screen.width*0.05f, Screen.width*0.1f, Screen.width*0.1f);
		// Back and Next are sized by screen height and mirrored, 11% in from the left and 89%
		// across.
		BackBtn = new Rect (Screen.width*0.11f,Screen.height*0.92f-Screen.height*0.0575f, Screen.height*0.15f, Screen.height*0.115f);
		NextRec = new Rect (Screen.width*0.89f-Screen.height*0.15f,Screen.height*0.92f-Screen.height*0.0575f, Screen.height*0.15f, Screen.height*0.115f);
		YesRec = new Rect (Screen.width*0.3f-Screen.width*0.09f, Screen.height*0.47f, Screen.width*0.18f, Screen.width*0.06f);
		NoRec = new Rect (Screen.width*0.7f-Screen.width*0.09f, Screen.height*0.47f, Screen.width*0.18f, Screen.width*0.06f);
		CloseRect=new Rect(Screen.width*0.97f-Screen.width*0.05f, Screen.height*0.22f, Screen.width*0.05f, Screen.width*0.05f);
		helpRec = new Rect (Screen.width*0.89f, Screen.height-Screen.width*0.11f, Screen.width*0.1f, Screen.width*0.1f);

		labels.normal.textColor=new Color(200/255.0f, 230/255.0f, 1f, 1);
		// GetFontSize(24) on a 1080-pixel-high screen gives 45.
		labels.fontSize=GetFontSize(24);
		labels.fontStyle=FontStyle.Bold;




	}

	// Update is called once per frame
	void Update () {
		// Escape on the main screen flips to the quit dialog. When the dialog is open, mainSceen
		// is false, so the else branch closes it. That branch also returns settings to the main
		// screen before the settings check below saves the volume.
		if (Input.GetKeyDown(KeyCode.Escape) && mainSceen) {
			QuitMenu=!QuitMenu;

			mainSceen=!mainSceen;
		} else if (Input.GetKeyDown (KeyCode.Escape) && !laps && !raceMode && !world && !shop) {
			QuitMenu=false;
			mainSceen=true;
		}

		if (Input.GetKeyDown (KeyCode.Escape) && setting) {
			mainSceen=true;
			setting=false;
			PlayerPrefs.SetFloat("Volume",sliderValue);
		}
		// Leaving the shop clears the race and world flags too, so only the main screen remains.
		if (Input.GetKeyDown (KeyCode.Escape) && shop) {
			mainSceen = true;
			shop=false;
			raceMode = false;
			world = false;
			
		}
		// The order of these checks matters because each one sees the flags the previous one
		// changed. Escape on the laps panel fails the raceMode check, then sets raceMode. If this
		// check came after the laps check, one press would go all the way back to the main screen.
		if (Input.GetKeyDown (KeyCode.Escape) && raceMode) {
			mainSceen=true;
			raceMode=false;
		}
		if (Input.GetKeyDown (KeyCode.Escape) && laps) {
			laps=false;
			raceMode=true;

		}if (Input.GetKeyDown (KeyCode.Escape) && world) {
			world=false;
			raceMode=true;
			
		}
		// Touch feedback. Each active touch enlarges the rectangles it falls inside and resets the
		// others, so with several touches the last one in the list decides. A touch in its Ended
		// or Canceled phase restores every default size.
		foreach (Touch touch in Input.touches) {
			if(touch.phase!=TouchPhase.Canceled&&touch.phase!=TouchPhase.Ended)
			{
			// Touch y starts at the bottom of the screen and GUI y starts at the top, so y is
			// flipped before the hit test.
			Vector2 touchPoint=new Vector2(touch.position.x, Screen.height-touch.position.y);
			// Enlarged rectangles grow to 45% by 12% (or 11% for the square buttons), with their
			// origin moved so they grow outward.
			if(playBtn.Contains(touchPoint))
			{
				playBtn=new Rect (Screen.width*0.25f-Screen.height*0.05f, Screen.height*0.25f-Screen.height*0.06f, Screen.width*0.45f, Screen.height*0.12f);
			}
			else
			{
				playBtn=new Rect (Screen.width*0.25f, Screen.height*0.25f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
			}
			if(MoreBtn.Contains(touchPoint))
			{
				MoreBtn=new Rect (Screen.width*0.25f-Screen.width*0.045f, Screen.height*0.375f-Screen.height*0.06f, Screen.width*0.45f, Screen.height*0.12f);

			}
			else
			{
				MoreBtn=new Rect (Screen.width*0.25f-Screen.width*0.02f, Screen.height*0.375f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
			}
			if(SoundBtn.Contains(touchPoint))
			{
					SoundBtn=new Rect (Screen.width*0.25f-Screen.width*0.065f, Screen.height*0.5f-Screen.height*0.06f, Screen.width*0.45f, Screen.height*0.12f);
					
			}
			else
			{
				SoundBtn=new Rect (Screen.width*0.25f-Screen.width*0.04f, Screen.height*0.5f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
			}
			if(shareBtn.Contains(touchPoint))
			{
				shareBtn=new Rect (Screen.width*0.25f-Screen.width*0.085f, Screen.height*0.625f-Screen.height*0.06f, Screen.width*0.45f, Screen.height*0.12f);
				
			}
			else
			{
				shareBtn=new Rect (Screen.width*0.25f-Screen.width*0.06f, Screen.height*0.625f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
			}
			if(SingleBtn.Contains(touchPoint))
			{
				SingleBtn=new Rect (Screen.width*0.27f-Screen.width*0.085f, Screen.height*0.625f-Screen.height*0.06f, Screen.width*0.45f, Screen.height*0.12f);
				
			}
			else
			{
				SingleBtn=new Rect (Screen.width*0.27f-Screen.width*0.06f, Screen.height*0.625f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
			}
			if(TimeBeatBtn.Contains(touchPoint))
			{
				TimeBeatBtn=new Rect (Screen.width*0.27f-Screen.width*0.065f, Screen.height*0.5f-Screen.height*0.06f, Screen.width*0.45f, Screen.height*0.12f);
				
			}
			else
			{
				TimeBeatBtn=new Rect (Screen.width*0.27f-Screen.width*0.04f, Screen.height*0.5f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
			}
			if(KnockoutBtn.Contains(touchPoint))
			{
				KnockoutBtn=new Rect (Screen.width*0.27f-Screen.width*0.045f, Screen.height*0.375f-Screen.height*0.06f, Screen.width*0.45f, Screen.height*0.12f);
				
			}
			else
			{
				KnockoutBtn=new Rect (Screen.width*0.27f-Screen.width*0.02f, Screen.height*0.375f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
			}
			if(Level1Btn.Contains(touchPoint))
			{
				Level1Btn=new Rect (Screen.width*0.25f-Screen.width*0.055f, Screen.height*0.5f-Screen.width*0.055f, Screen.width*0.11f, Screen.width*0.11f);
				
			}
			else
			{
				Level1Btn=new Rect (Screen.width*0.25f-Screen.width*0.05f, Screen.height*0.5f-Screen.width*0.05f, Screen.width*0.1f, Screen.width*0.1f);
			}
			if(Level3Btn.Contains(touchPoint))
			{
				Level3Btn=new Rect (Screen.width*0.75f-Screen.width*0.055f, Screen.height*0.5f-Screen.width*0.055f, Screen.width*0.11f, Screen.width*0.11f);
				
			}
			else
			{
				Level3Btn=new Rect (Screen.width*0.75f-Screen.width*0.05f, Screen.height*0.5f-Screen.width*0.05f, Screen.width*0.1f, Screen.width*0.1f);
			}

			if(BackBtn.Contains(touchPoint))
			{
				BackBtn=new Rect ( Screen.width*0.105f,Screen.height*0.92f-Screen.height*0.06f, Screen.height*0.16f, Screen.height*0.12f);
				
			}
			else
			{
				BackBtn=new Rect (Screen.width*0.11f,Screen.height*0.92f-Screen.height*0.0575f, Screen.height*0.15f, Screen.height*0.115f);
			}
			if(NextRec.Contains(touchPoint))
			{
				NextRec=new Rect (Screen.width*0.89f-Screen.height*0.155f,Screen.height*0.92f-Screen.height*0.06f, Screen.height*0.16f, Screen.height*0.12f);
				
			}
			else
			{
					NextRec=new Rect (Screen.width*0.89f-Screen.height*0.15f,Screen.height*0.92f-Screen.height*0.0575f, Screen.height*0.15f, Screen.height*0.115f);
			}

			if(YesRec.Contains(touchPoint))
			{
				YesRec=new Rect (Screen.width*0.3f-Screen.width*0.095f, Screen.height*0.465f, Screen.width*0.19f, Screen.width*0.07f);
				
			}
			else
			{
				YesRec=new Rect (Screen.width*0.3f-Screen.width*0.09f, Screen.height*0.47f, Screen.width*0.18f, Screen.width*0.06f);
			}
			if(CloseRect.Contains(touchPoint))
			{
				CloseRect=new Rect(Screen.width*0.97f-Screen.width*0.0525f, Screen.height*0.2175f, Screen.width*0.055f, Screen.width*0.055f);
				
			}
			else
			{
				CloseRect=new Rect(Screen.width*0.97f-Screen.width*0.05f, Screen.height*0.22f, Screen.width*0.05f, Screen.width*0.05f);
			}

			if(NoRec.Contains(touchPoint))
			{
				NoRec=new Rect (Screen.width*0.7f-Screen.width*0.095f, Screen.height*0.465f, Screen.width*0.19f, Screen.width*0.07f);
				
			}
			else
			{
				NoRec=new Rect (Screen.width*0.7f-Screen.width*0.09f, Screen.height*0.47f, Screen.width*0.18f, Screen.width*0.06f);
			}
			if(helpRec.Contains(touchPoint))
			{
				helpRec=new Rect (Screen.width*0.885f, Screen.height-Screen.width*0.115f, Screen.width*0.11f, Screen.width*0.11f);
				
			}
			else
			{
					helpRec = new Rect (Screen.width*0.89f, Screen.height-Screen.width*0.11f, Screen.width*0.1f, Screen.width*0.1f);
			}
			
			}
			else
			{
				// Default sizes here match the ones in Awake. Change both together, or buttons
				// will jump after release.
				playBtn = new Rect (Screen.width*0.25f, Screen.height*0.25f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
				MoreBtn = new Rect (Screen.width*0.25f-Screen.width*0.02f, Screen.height*0.375f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
				SoundBtn = new Rect (Screen.width*0.25f-Screen.width*0.04f, Screen.height*0.5f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
				shareBtn = new Rect (Screen.width*0.25f-Screen.width*0.06f, Screen.height*0.625f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
				SingleBtn = new Rect ( Screen.width*0.27f-Screen.width*0.06f, Screen.height*0.625f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
				TimeBeatBtn = new Rect (Screen.width*0.27f-Screen.width*0.04f, Screen.height*0.5f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
				KnockoutBtn = new Rect (Screen.width*0.27f-Screen.width*0.02f, Screen.height*0.375f-Screen.height*0.05f, Screen.width*0.4f, Screen.height*0.1f);
				Level1Btn = new Rect (Screen.width*0.25f-Screen.width*0.05f, Screen.height*0.5f-Screen.width*0.05f, Screen.width*0.1f, Screen.width*0.1f);
				Level3Btn = new Rect (Screen.width*0.75f-Screen.width*0.05f, Screen.height*0.5f-Screen.width*0.05f, Screen.width*0.1f, Screen.width*0.1f);
				BackBtn = new Rect (Screen.width*0.11f,Screen.height*0.92f-Screen.height*0.0575f, Screen.height*0.15f, Screen.height*0.115f);
				NextRec = new Rect (Screen.width*0.89f-Screen.height*0.15f,Screen.height*0.92f-Screen.height*0.0575f, Screen.height*0.15f, Screen.height*0.115f);
				YesRec = new Rect (Screen.width*0.3f-Screen.width*0.09f, Screen.height*0.47f, Screen.width*0.18f, Screen.width*0.06f);
				NoRec = new Rect (Screen.width*0.7f-Screen.width*0.09f, Screen.height*0.47f, Screen.width*0.18f, Screen.width*0.06f);
				helpRec = new Rect (Screen.width*0.89f, Screen.height-Screen.width*0.11f, Screen.width*0.1f, Screen.width*0.1f);
				CloseRect=new Rect(Screen.width*0.97f-Screen.width*0.05f, Screen.height*0.22f, Screen.width*0.05f, Screen.width*0.05f);
				
			}
		}

		// An exact zero volume shows the "off" icon. Any other value shows "on".
		if (sliderValue == 0) {
			SoundOnOff = Resources.Load("s-off")as Texture2D;
		} else {
			SoundOnOff = Resources.Load("s-on")as Texture2D;
		}
	}

	/// <summary>
	/// Panels are drawn in code order, so later panels such as the quit dialog and settings appear
	/// on top. Buttons have no text, because the GUIStyle images supply their look.
	/// </summary>
	void OnGUI () {



		if (loadingBool) {

			// The loading indicator sits in the top-right, 20% by 5% of the screen.
			GUI.DrawTexture (new Rect (Screen.width-Screen.width*0.25f, Screen.height*0.1f, Screen.width*0.2f, Screen.height*0.05f), loading);
		}
		if (mainSceen) {
		
			// The title is 1.2 times as wide as it is tall, with its height set to 30% of the
			// screen width.
			GUI.DrawTexture (new Rect (Screen.width*0.65f, Screen.height*0f, Screen.width*0.3f*1.2f, Screen.width*0.3f), Title);
			if (GUI.Button (playBtn, string.Empty,play)) {
				laps=false;
				mainSceen=false;
				raceMode=true;
			}
			// MoreBtn uses the sound style and opens settings. SoundBtn uses the moreGames style
			// and opens an external store search page.
			if (GUI.Button (MoreBtn, string.Empty,sound)) {
				setting=true;
				laps=false;
				mainSceen=false;
				raceMode=false;
			}
			if (GUI.Button (SoundBtn, string.Empty,moreGames)) {
				Application.OpenURL("https://play.google.com/store/search?q=selrilin&c=apps");

			}
			if (GUI.Button (shareBtn, string.Empty, share)) {
			}
			// helpRec uses the help style but opens the shop.
			if (GUI.Button (helpRec, string.Empty,help)) {
				mainSceen=false;
				shop=true;
			}
			// The Mid strip covers the left 27% and is drawn after the buttons.
			GUI.DrawTexture (new Rect (0,0, Screen.width*0.27f, Screen.height), Mid);
		}


		if(raceMode)
		{

			// Knockout writes Knockout=1 and KnockOutLevel=1 and picks a random world.
			// Random.Range with int bounds excludes the maximum, so the world is 1, 2 or 3. The
			// flow then goes to lap selection instead of world selection.
			if (GUI.Button (KnockoutBtn,string.Empty,knockout)) {
				PlayerPrefs.SetInt("KnockOutLevel",1);
				PlayerPrefs.SetInt("Knockout",1);
				int	worldGenerate=Random.Range(1,4);
				PlayerPrefs.SetInt("World",worldGenerate);
				
				
				raceMode=false;
				laps=true;
			}
			// Single race writes Knockout=0 and resets KnockOutLevel, then lets the player pick a
			// world.
			if (GUI.Button (SingleBtn,string.Empty,singleRace)) {
				laps=false;
				mainSceen=false;
				raceMode=false;
				world=true;
				PlayerPrefs.SetInt("KnockOutLevel",0);
				PlayerPrefs.SetInt("Knockout",0);
			}
			// Time-beat writes Knockout=2 only, so KnockOutLevel keeps whatever was stored before.
			if (GUI.Button (TimeBeatBtn,string.Empty,beatTime)) {
				laps=false;
				world=true;
				raceMode=false;

				PlayerPrefs.SetInt("Knockout",2);
			}
			if (GUI.Button (BackBtn,string.Empty,back)) {
				mainSceen=true;
				raceMode=false;
			}
			GUI.DrawTexture (new Rect (0,0, Screen.width*0.27f, Screen.height), Mid);
		}
		if (laps) {
			GUI.DrawTexture (new Rect (Screen.width*0.05f, 0.25f*Screen.height, Screen.width*0.9f, Screen.height*0.5f), levelMenu);

			if (GUI.Button (Level1Btn, string.Empty, level1)) {
				// Lower bound of 2 laps. Clicking at 2 does nothing.
				if(lapsNo>2)
				{
					lapsNo--;
				}

			}
			// The font is loaded from Resources on every OnGUI call while this panel is shown.
			labels.font=Resources.Load ("BankGothic Bold")as Font;
			labels.normal.textColor=Color.white;
			// A divisor of 4 makes the digit large: 1080 / 4 = 270.
			labels.fontSize=GetFontSize(4);
			GUI.Label (Level2Btn, string.Empty+lapsNo, labels);
			if (GUI.Button (Level3Btn, string.Empty, level3)) {
				// Upper bound of 5 laps.
				if(lapsNo<5)
				{
					lapsNo++;
				}
			}
			if (GUI.Button (BackBtn,string.Empty,back)) {
				laps=false;
				raceMode=true;
			}
			// LapsNo must be stored before the load, because the loaded scene reads its settings
			// from PlayerPrefs.
			if (GUI.Button (NextRec,string.Empty,NextBtn)) {
				PlayerPrefs.SetInt("LapsNo",lapsNo);
				Application.LoadLevel("Scene");
				loadingBool=true;
			}

		}
		if (world) {
		
			GUI.DrawTexture (new Rect (Screen.width*0.05f, 0.25f*Screen.height, Screen.width*0.9f, Screen.height*0.5f), WorldMenu);

			// The left button uses the world3 style but stores world 1, and the right button uses
			// world1 but stores 3.
			if (GUI.Button (new Rect (Screen.width*0.25f-Screen.width*0.05f, Screen.height*0.49f-Screen.height*0.05f, Screen.width*0.1f, Screen.width*0.1f), string.Empty, world3)) {
				worldNo=1;
				Application.LoadLevel("Scene");
				loadingBool=true;
				// World is written after LoadLevel in the same click, so the value is saved in the
				// same frame as the load request.
				PlayerPrefs.SetInt("World",worldNo);

			}
			
			if (GUI.Button (new Rect (Screen.width*0.5f-Screen.width*0.05f, Screen.height*0.49f-Screen.height*0.05f, Screen.width*0.1f, Screen.width*0.1f), string.Empty, world2)) {
				worldNo=2;
				Application.LoadLevel("Scene");
				loadingBool=true;
				PlayerPrefs.SetInt("World",worldNo);
			}
			if (GUI.Button (new Rect (Screen.width*0.75f-Screen.width*0.05f, Screen.height*0.49f-Screen.height*0.05f, Screen.width*0.1f, Screen.width*0.1f), string.Empty, world1)) {
				worldNo=3;
				Application.LoadLevel("Scene");
				loadingBool=true;
				PlayerPrefs.SetInt("World",worldNo);

			}
			if (GUI.Button (BackBtn,string.Empty,back)) {
				world=false;
				raceMode=true;
			}
		}

		if(shop)
		{
			// Shop panel. It shows cash and three upgrade rows, each made of a label texture, a
			// buy button and a progress bar.
			GUI.DrawTexture (new Rect (Screen.width*0.05f, 0.15f*Screen.height, Screen.width*0.9f, Screen.height*0.7f), ShopMenu);
			GUI.DrawTexture(new Rect (Screen.width*0.325f-Screen.width*0.075f, Screen.height*0.45f-Screen.width*0.025f, Screen.width*0.15f, Screen.width*0.05f),Speed);
			GUI.DrawTexture(new Rect (Screen.width*0.325f-Screen.width*0.075f, Screen.height*0.53f-Screen.width*0.025f, Screen.width*0.15f, Screen.width*0.05f),Brake);
			GUI.DrawTexture(new Rect (Screen.width*0.325f-Screen.width*0.075f, Screen.height*0.61f-Screen.width*0.025f, Screen.width*0.24f, Screen.width*0.05f),Power);
			GUI.DrawTexture(new Rect (Screen.width*0.61f-Screen.width*0.02f, Screen.height*0.36f-Screen.width*0.02f, Screen.width*0.04f, Screen.width*0.04f),dollar);

			labels.font=Resources.Load ("BankGothic Bold")as Font;
			labels.normal.textColor=Color.white;
			labels.fontSize=GetFontSize(25);
			// Shows the "Cash" pref, which reads as 0 if it has never been set.
			GUI.Label(new Rect (Screen.width*0.66f-Screen.width*0.02f, Screen.height*0.36f-Screen.width*0.02f, Screen.width*0.04f, Screen.width*0.12f), string.Empty+PlayerPrefs.GetInt("Cash"),labels);
			// GUI.Button is evaluated first, so the button is always drawn. A purchase needs at
			// least 7000 cash and Speed below 800. Each buy adds 20, so five buys take Speed from
			// 700 to 800.
			if (GUI.Button (new Rect (Screen.width*0.75f-Screen.width*0.015f, Screen.height*0.45f-Screen.height*0.02f, Screen.width*0.03f, Screen.width*0.03f), string.Empty, level3)&&PlayerPrefs.GetInt("Cash")>=7000&&PlayerPrefs.GetInt("Speed")<800) {
				PlayerPrefs.SetInt("Cash",PlayerPrefs.GetInt("Cash")-7000);
				PlayerPrefs.SetInt("Speed",PlayerPrefs.GetInt("Speed")+20);

			}
			// Bar width is 0.24 × width × (Speed − 700) / 100: empty at 700 and full at 800, for
			// example 460.8 pixels on a 1920-wide screen.
			GUI.DrawTexture (new Rect (Screen.width*0.565f-Screen.width*0.075f, Screen.height*0.45f-Screen.width*0.01f,  Screen.width*0.24f*(PlayerPrefs.GetInt("Speed")-700)/100, Screen.width*0.02f), bar);
			// Brake costs 5000 and adds 50 while it is below 900, so six buys take it from 600 to
			// 900.
			if (GUI.Button (new Rect (Screen.width*0.75f-Screen.width*0.015f, Screen.height*0.53f-Screen.height*0.02f, Screen.width*0.03f, Screen.width*0.03f), string.Empty, level3)&&PlayerPrefs.GetInt("Cash")>=5000&&PlayerPrefs.GetInt("Brake")<900) {
				PlayerPrefs.SetInt("Cash",PlayerPrefs.GetInt("Cash")-5000);
				PlayerPrefs.SetInt("Brake",PlayerPrefs.GetInt("Brake")+50);
				
			}
			
			// (Brake − 600) × 0.0008 reaches 0.24 at 900, the same full length as the speed bar.
			GUI.DrawTexture (new Rect (Screen.width*0.565f-Screen.width*0.075f, Screen.height*0.53f-Screen.width*0.01f,  Screen.width*((PlayerPrefs.GetInt("Brake")-600)*0.0008f), Screen.width*0.02f), bar);
			// Power costs 10000 and adds 0.1 while it is below 1, starting from the seeded 0.1.
			if (GUI.Button (new Rect (Screen.width*0.75f-Screen.width*0.015f, Screen.height*0.61f-Screen.height*0.02f, Screen.width*0.03f, Screen.width*0.03f), string.Empty, level3)&&PlayerPrefs.GetInt("Cash")>=10000&&PlayerPrefs.GetFloat("Power")<1) {
				PlayerPrefs.SetInt("Cash",PlayerPrefs.GetInt("Cash")-10000);
				PlayerPrefs.SetFloat("Power",PlayerPrefs.GetFloat("Power")+0.1f);
				
			}		
			// The bar is 0.24 × width × Power, so a Power of 1 matches the full length of the
			// other bars.
			GUI.DrawTexture (new Rect (Screen.width*0.565f-Screen.width*0.075f, Screen.height*0.61f-Screen.width*0.01f,  Screen.width*(0.24f*PlayerPrefs.GetFloat("Power")), Screen.width*0.02f), bar);
			// Back clears the shop and any race or world flag and returns to the main screen.
			if (GUI.Button (BackBtn,string.Empty,back)) {
				world=false;
				raceMode=false;
				mainSceen=true;
				shop=false;
			}
		}

		if (QuitMenu) {
			GUI.DrawTexture (new Rect (Screen.width*0.05f, 0.25f*Screen.height, Screen.width*0.9f, Screen.height*0.5f), OverMenu);

			// Yes exits the application. No hides the dialog and shows the main screen again.
			if (GUI.Button (YesRec, string.Empty, YesBtn)) {
				Application.Quit();
			}
			if (GUI.Button (NoRec, string.Empty, NoBtn)) {
				QuitMenu=false;
				mainSceen=true;
			}
		}
		if (setting) {
			GUI.DrawTexture (new Rect (Screen.width*0.05f, 0.25f*Screen.height, Screen.width*0.9f, Screen.height*0.5f), SettingMenu);
			GUI.DrawTexture (new Rect (Screen.width*0.15f, 0.45f*Screen.height, Screen.width*0.1f, Screen.width*0.1f), SoundOnOff);
			// The slider returns a value clamped to 0..1. It is applied to the bike audio every
			// frame, so changes are heard at once.
			sliderValue = GUI.HorizontalSlider(new Rect (Screen.width*0.35f, Screen.height*0.48f, Screen.width*0.5f, Screen.width*0.04f), sliderValue, 0.0F, 1.0F, sliderBackground, thumbBackground);
			bike.audio.volume =sliderValue;
			if (GUI.Button (CloseRect, string.Empty, CloseBtn)) {
				// The volume is saved only here and on Escape. Volume changes are otherwise kept
				// only until the scene changes.
				PlayerPrefs.SetFloat("Volume",sliderValue);
				setting=false;
				mainSceen=true;
			}
		}



	}

	/// <summary>
	/// Integer division of the smaller screen side by Ratio, so a bigger Ratio gives a smaller
	/// font, for example 1080 / 25 = 43. A Ratio of 0 throws DivideByZeroException.
	/// </summary>
	int GetFontSize (int Ratio) {
		
		return  Mathf.Min(Screen.width,Screen.height)/ Ratio; 
	}
}
