using System;
using UnityEngine;

// The following script draws a Speedometer and a Tacheometer. Tacheometer is drawn by making a Rotated Matrix.
	public class MotorGUI : MonoBehaviour
	{
		public Texture2D arrow, tachoMeter;	//Pre assigned images in the inspector. Can enable user to have any image for speedometer and tacheometer
		public GUISkin GUISkin;
		private int gearst;
		private float thisAngle = -110f;
		private GUIStyle labels = new GUIStyle();

		private void Start ()
		{
			labels.font = (Font)Resources.Load("Lcd-Expanded");
		}

		private void OnGUI ()
		{
			// The dashboard is drawn only in "Idle" race mode, while not stopped and not starting.
			if (transform.GetComponent<CoinAct>().race_mode.Equals("Idle") && !transform.GetComponent<MotorAnimation>().stop && !transform.GetComponent<MotorControl>().start)
			{
				var MControl = transform.GetComponent<MotorControl>();
				gearst = MControl.currentGear;
				// Maps RPM to needle degrees: 3000 RPM gives 150 - 115 = 35. The clamp to ±130
				// keeps the needle on the dial at very low or high RPM.
				thisAngle = (MControl.motorRPM/20) - 115;
				thisAngle = Mathf.Clamp(thisAngle,-130f,130f);
				// Inner rects are relative to this group, which starts 200 px above the screen
				// bottom.
				GUI.BeginGroup(new Rect(0, Screen.height - 200, Screen.width, Screen.height));	//Begin drawing
				//Label for tacheometer
				GUI.Label(new Rect(0, 0, 200, 200), tachoMeter);

				//Make a rotational matrix to rotate the speedometer
				Matrix4x4	svMat = GUI.matrix;

				var pivot = new Vector2(95, 100);
			
				GUIUtility.RotateAroundPivot(thisAngle, pivot);
				Rect rect = new Rect(95, 8, 10, 100);
				GUI.DrawTexture(rect, arrow);								//Draw the speedometer to the point rotated in the line above
			
				// Restore the matrix before drawing the labels, or they would be rotated with the
				// needle.
				GUI.matrix = svMat;											// Restore the original value of GUI.matrix
				//Label for displaying the gear
				if (gearst > 0 && MControl.speed > 1)
				{
					labels.normal.textColor=Color.green;
					GUI.Label(new Rect(170, 150, 500, 500), ""+gearst, labels);
				}
				else if (MControl.speed > 1.0f)
				{
					labels.normal.textColor=Color.red;
					GUI.Label(new Rect(170, 150, 500, 500), "R", labels);
				}
				else
				{
					GUI.Label(new Rect(170, 150, 500, 500), "N", labels);
				}
				labels.normal.textColor=Color.yellow;
				//Label for displaying the speed
				GUI.Label(new Rect(150, 170, 100, 500), (int)MControl.speed+"", labels);
				GUI.EndGroup();
			}
		}
	}
