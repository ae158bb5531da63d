/*
 * Runs the race countdown, the in-race lap message and the mode setup for the player's bike. Start
 * picks a hurdle track and the active bikes from PlayerPrefs. Until the countdown ends, Update
 * holds the Common brake on and calls StartGame each frame. StartGame then frees the stopper and
 * brake, shows "Go!" and sets start. The static time is reused: first as the end of the countdown,
 * then as the Go moment plus five seconds.
 */
using UnityEngine;

public class ObjectController : MonoBehaviour {
	public Transform bike1;
	public Transform bike2;
	public Transform bike3;
	public Transform bike4;
	public Transform bike5;
	public GameObject hurdelTrack1;
	public GameObject hurdelTrack2;
	public GameObject hurdelTrack3;
	public GUIText text;
	public static float localTime;
	public GUIText timeText;
	public Transform stopper;
	public Transform arrow;
	public bool lapComplete;
	
	
	private int levelk;
	private float delayTime;
	private bool start;
	
	
	public static float time = 0;
	
	void Start ()
	{
	    levelk = PlayerPrefs.GetInt ("Knockout");
        stopper.active = true;
        start = false;
        time = Time.time + 4f;
        timeText.active = false;
        MotorCamera.Switch = 3;

        // Knockout 1 removes opponents from the back as KnockOutLevel grows. For example, level 3
        // hides bike5 and bike4 and leaves bike1 to bike3. In every mode, a World value outside 1
        // to 3 leaves the hurdle tracks as the scene had them.
        if (PlayerPrefs.GetInt("Knockout") == 1)
        {
            int track = PlayerPrefs.GetInt("World");
            int KnockLevel = PlayerPrefs.GetInt("KnockOutLevel");

            if (track == 1)
            {

                hurdelTrack1.SetActive(true);
                hurdelTrack2.SetActive(false);
                hurdelTrack3.SetActive(false);
            }
            else if (track == 2)
            {

                hurdelTrack1.SetActive(false);
                hurdelTrack2.SetActive(true);
                hurdelTrack3.SetActive(false);
            }
            else if (track == 3)
            {

                hurdelTrack1.SetActive(false);
                hurdelTrack2.SetActive(false);
                hurdelTrack3.SetActive(true);
            }


            if (KnockLevel >= 2)
            {

                bike5.active = false;
            }
            if (KnockLevel >= 3)
            {

                bike4.active = false;
            }
            if (KnockLevel >= 4)
            {

                bike3.active = false;
            }
            if (KnockLevel >= 5)
            {

                bike2.active = false;
            }
        }
        // Knockout 2 hides all five bikes and the arrow, and Update ends this mode five seconds
        // after Go.
        if (PlayerPrefs.GetInt("Knockout") == 2)
        {

            bike1.active = false;
            bike2.active = false;
            bike3.active = false;
            bike4.active = false;
            bike5.active = false;
            int track = PlayerPrefs.GetInt("World");
            if (track == 1)
            {

                hurdelTrack1.SetActive(true);
                hurdelTrack2.SetActive(false);
                hurdelTrack3.SetActive(false);
            }
            else if (track == 2)
            {

                hurdelTrack1.SetActive(false);
                hurdelTrack2.SetActive(true);
                hurdelTrack3.SetActive(false);
            }
            else if (track == 3)
            {

                hurdelTrack1.SetActive(false);
                hurdelTrack2.SetActive(false);
                hurdelTrack3.SetActive(true);
            }
            arrow.active = false;
        }
        if (PlayerPrefs.GetInt("Knockout") == 0)
        {

            bike2.active = false;
            bike3.active = false;
            bike4.active = false;
            bike5.active = false;

            int track = PlayerPrefs.GetInt("World");
            if (track == 1)
            {

                hurdelTrack1.SetActive(true);
                hurdelTrack2.SetActive(false);
                hurdelTrack3.SetActive(false);
            }
            else if (track == 2)
            {

                hurdelTrack1.SetActive(false);
                hurdelTrack2.SetActive(true);
                hurdelTrack3.SetActive(false);
            }
            else if (track == 3)
            {

                hurdelTrack1.SetActive(false);
                hurdelTrack2.SetActive(false);
                hurdelTrack3.SetActive(true);
            }
        }

        // Font sizes follow screen height: at 1080 pixels the countdown gets 216 and the lap
        // message 108.
        text.fontSize = (int)(Screen.height * 0.2f);
        text.text = string.Empty;
        timeText.fontSize = (int)(Screen.height * 0.1f);
        timeText.text = null;
	}
	void Update ()
	{
		if(start)
		{
			// After Go, time is the Go moment plus five, so localTime falls from 5 and then goes
			// negative.
			localTime = time - Time.time;
			// Nothing here sets lapComplete to true. Once it is set, the message shows Common.lap
			// minus one and delayTime hides it two seconds later.
			if(lapComplete)
			{
				timeText.active = true;
				timeText.text = "Lap " +  (transform.GetComponent<Common>().lap - 1) + " Complete";
				// GUIText x is a viewport fraction, and subtracting half the text width centres
				// the label. For example, screen width 1000 and text width 200 give (500 - 100) /
				// 1000 = 0.4.
				timeText.transform.position = new Vector3((Screen.width * 0.5f - timeText.GetScreenRect().width/2) / Screen.width,timeText.transform.position.y,timeText.transform.position.z);
				lapComplete = false;
				delayTime = Time.time + 2f;
			}
			if(delayTime <= Time.time)
				timeText.active = false;
		
			// This holds from one second after Go, which is when the countdown text and arrow go
			// away.
			if(Time.time - time >= -4)
			{
				text.active = false;
				arrow.active = false;
			}
            // levelk holds the Knockout mode read in Start.
            if (levelk == 2 && time - Time.time <= 0)
            {
                transform.root.GetComponent<CoinAct>().race_mode = "GameOver";
            }
		}
		else
		{
			transform.GetComponent<Common>().brake = true;
			StartGame();
		}
	}
	
	void StartGame()
	{
		// Remaining seconds are truncated, so a four-second countdown shows 4, 3, 2, 1. While it
		// shows 1, MotorCamera.Switch goes to 0.
		if(time - Time.time >= 1)
		{
			text.text = string.Empty+(int)(time - Time.time);
			text.transform.position = new Vector3((Screen.width * 0.5f - text.GetScreenRect().width/2) / Screen.width,text.transform.position.y,text.transform.position.z);
			if((int)(time - Time.time) == 1)
			{
				MotorCamera.Switch = 0;
			}
		}
		else if(Time.time - time <= 0)
		{
			// This branch runs only while less than one second, but not less than zero, remains.
			stopper.active = false;
			transform.GetComponent<Common>().brake = false;
			text.text = "Go!";
			text.transform.position = new Vector3((Screen.width * 0.5f - text.GetScreenRect().width/2) / Screen.width,text.transform.position.y,text.transform.position.z);
			start = true;
			time = Time.time + 5f;
		}
	}
	
	  /// <summary>
	  /// Uses integer division of the smaller screen side: 1920x1080 with Ratio 10 gives 108, and a
	  /// Ratio of 0 throws DivideByZeroException.
	  /// </summary>
	  int GetFontSize(int Ratio )
    {
        return Mathf.Min( Screen.width, Screen.height) / Ratio;
    }
}
