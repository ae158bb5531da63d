/*
 * Keeps the race state shared with CoinAct: the player's lap, the highest opponent lap, the
 * player's place and the brake flag. Awake stores the static instance and clears every bike's
 * start flag; each Update then copies brake into those flags and, while CoinAct on the root object
 * is Idle, recomputes OppLap and position from the bikes' laps and waypoints. KnockOutLevel, read
 * in Start, limits which opponents count toward position.
 */
using UnityEngine;

public class Common : MonoBehaviour
{
	public int lap;
	public int Midlap;
	public int TimeLaps, OppLap;
	public int position;
	public GameObject bike1, bike2, bike3, bike4, bike5, playerBike;
	public bool brake=false;
	private int level;
	/// <summary>
	/// Set in Awake, so the last Common to wake holds it.
	/// </summary>
	public static Common instance = null;
	void Start ()
	{
		level = PlayerPrefs.GetInt ("KnockOutLevel");
	}

	void Awake ()
	{
		instance = this;
		bike1.GetComponent<OpponentMotorControll1> ().start = false;
		bike2.GetComponent<OpponentMotorControll2> ().start = false;
		bike3.GetComponent<OpponentMotorControll3> ().start = false;
		bike4.GetComponent<OpponentMotorControll1> ().start = false;
		bike5.GetComponent<OpponentMotorControll2> ().start = false;
		playerBike.GetComponent<MotorControl> ().start = false;
	}
	// Update is called once per frame
	void Update ()
	{
		// Every frame the six start flags are overwritten with brake, so a value set elsewhere
		// lasts at most until the next Update.
		if (brake) {
			bike1.GetComponent<OpponentMotorControll1> ().start = true;
			bike2.GetComponent<OpponentMotorControll2> ().start = true;
			bike3.GetComponent<OpponentMotorControll3> ().start = true;
			bike4.GetComponent<OpponentMotorControll1> ().start = true;
			bike5.GetComponent<OpponentMotorControll2> ().start = true;
			playerBike.GetComponent<MotorControl> ().start = true;
		} else {
			bike1.GetComponent<OpponentMotorControll1> ().start = false;
			bike2.GetComponent<OpponentMotorControll2> ().start = false;
			bike3.GetComponent<OpponentMotorControll3> ().start = false;
			bike4.GetComponent<OpponentMotorControll1> ().start = false;
			bike5.GetComponent<OpponentMotorControll2> ().start = false;
			playerBike.GetComponent<MotorControl> ().start = false;
		}
		// Outside Idle, OppLap and position keep their last values, which CoinAct reads for the
		// prize and the outcome.
		if (transform.root.GetComponent<CoinAct> ().race_mode.Equals ("Idle")) {
			// OppLap becomes the highest lap among the five opponents and never decreases.
			if (OppLap < bike1.GetComponent<OpponentMotorAnimation1> ().lap) {
				OppLap = bike1.GetComponent<OpponentMotorAnimation1> ().lap;
			}
			if (OppLap < bike2.GetComponent<OpponentMotorAnimation2> ().lap) {
				OppLap = bike2.GetComponent<OpponentMotorAnimation2> ().lap;
			}
			if (OppLap < bike3.GetComponent<OpponentMotorAnimation3> ().lap) {
				OppLap = bike3.GetComponent<OpponentMotorAnimation3> ().lap;
			}
			if (OppLap < bike4.GetComponent<OpponentMotorAnimation1> ().lap) {
				OppLap = bike4.GetComponent<OpponentMotorAnimation1> ().lap;
			}
			if (OppLap < bike5.GetComponent<OpponentMotorAnimation2> ().lap) {
				OppLap = bike5.GetComponent<OpponentMotorAnimation2> ().lap;
			}
			
			// Counting starts from first place; each opponent ahead adds one, either on the same
			// lap at a higher waypoint or on a later lap.
			position = 1;
			if (playerBike.GetComponent<MotorControl> ().currentWaypoint < bike1.GetComponent<OpponentMotorControll1> ().currentWaypointPos && this.lap == bike1.GetComponent<OpponentMotorAnimation1> ().lap) {
				position++;
			} else if (this.lap < bike1.GetComponent<OpponentMotorAnimation1> ().lap) {
				position++;
			}
			if (playerBike.GetComponent<MotorControl> ().currentWaypoint < bike2.GetComponent<OpponentMotorControll2> ().currentWaypointPos && this.lap == bike2.GetComponent<OpponentMotorAnimation2> ().lap) {
				// bike2 counts only below level 5, bike3 below 4, bike4 below 3 and bike5 below 2.
				// At level 3 only bikes 1 to 3 count, so places run 1 to 4, matching CoinAct's
				// totalOpp of 4.
				if (level < 5) {
					position++;
				}
			} else if (this.lap < bike2.GetComponent<OpponentMotorAnimation2> ().lap && level < 5) {
				position++;
			}
			if (playerBike.GetComponent<MotorControl> ().currentWaypoint < bike3.GetComponent<OpponentMotorControll3> ().currentWaypointPos && this.lap == bike3.GetComponent<OpponentMotorAnimation3> ().lap) {
				if (level < 4) {
					position++;
				}
			} else if (this.lap < bike3.GetComponent<OpponentMotorAnimation3> ().lap && level < 4) {
				position++;
			}
			if (playerBike.GetComponent<MotorControl> ().currentWaypoint < bike4.GetComponent<OpponentMotorControll1> ().currentWaypointPos && this.lap == bike4.GetComponent<OpponentMotorAnimation1> ().lap) {
				if (level < 3) {
					position++;
				}
			} else if (this.lap < bike4.GetComponent<OpponentMotorAnimation1> ().lap && level < 3) {
				position++;
			}
			if (playerBike.GetComponent<MotorControl> ().currentWaypoint < bike5.GetComponent<OpponentMotorControll2> ().currentWaypointPos && this.lap == bike5.GetComponent<OpponentMotorAnimation2> ().lap) {
				if (level < 2) {
					position++;
				}
			} else if (this.lap < bike5.GetComponent<OpponentMotorAnimation2> ().lap && level < 2) {
				position++;
			}
			
			
		}
	}
}
