/*
 * Positions a Unity camera around a vehicle each frame, reading speed and gear from the target's
 * MotorControl. The view is chosen by the static Switch index, shared by every instance and cycled
 * by the C key or an on-screen button. Indices 0 and 2 follow behind the target, easing toward its
 * heading, turning 180 degrees when reversing, and pulling closer when a raycast hits geometry.
 * Other indices snap to a fixed transform from cameraSwitchView.
 */
using UnityEngine;
using UnityEngine.UI;

public class MotorCamera : MonoBehaviour
{

	public Transform target;
	public Transform player;
	public float smooth = 0.3f;
	public float distance = 5;
	public float haight = 5;
	public float Angle = 20;
	private float yVelocity;
	private float xVelocity;
	public static int Switch;
	public Transform[] cameraSwitchView;
	public static bool hide = true;
	public GUIStyle CameraStyle = new GUIStyle ();
	public GUISkin GUISkin;
	public Rect CameraRect;
	private float backAngle;
	public LayerMask lineOfSightMask = 0;
	

	void Start(){
		CameraRect = new Rect(Screen.width*0.785f,Screen.height*0.02f,Screen.width*0.15f,Screen.width*0.07f);
	}
	
	void Update ()
	{
		MotorControl car = target.GetComponent<MotorControl>();
		// Widens the view with speed: a speed of 100 gives 100/20+35 = 40 degrees, held between 35
		// and 45.
		camera.fieldOfView = Mathf.Clamp(car.speed/20+35,35,45);
	
		if (Input.GetKeyDown(KeyCode.C)){
			Switch++;
			// Wraps Switch to 0 after the last index, so it cycles 0 to Length-1.
			if (Switch>cameraSwitchView.Length-1){
				Switch=0;
			}
		}
		if (Switch == 0){ // not switch view//
			// Gear 0 counts as reverse only above speed 2.
			if (car.currentGear == 0 && car.speed >2){
				backAngle = 180;
				}// because gear reverse
			else { // normal
				backAngle = 0;
				}
	
		// The eased yaw wraps at 360, and yVelocity keeps the easing state from frame to frame.
		float wantedAngle = Mathf.SmoothDampAngle (transform.eulerAngles.y, target.eulerAngles.y + backAngle, ref yVelocity, smooth);
		float wantedAngle2 = Mathf.SmoothDampAngle (transform.eulerAngles.x, target.eulerAngles.x + Angle, ref xVelocity, smooth);
	
		// Pitch is set straight to Angle, not eased.
		transform.eulerAngles = new Vector3(Angle,wantedAngle,0);
		
		Vector3 currentDirection = transform.rotation * -Vector3.forward;
		
		// Casts back from a pivot haight above the target, so walls shorten the distance.
		float targetDistance = AdjustLineOfSight(target.position + new Vector3(0,haight,0), currentDirection);
		
		transform.position = target.position + new Vector3(0,haight,0) + currentDirection * targetDistance;

		}
		else if (Switch == 2){
			if (car.currentGear == 0 && car.speed >2){
				backAngle = 180;
			}// because gear reverse
			else { // normal
				backAngle = 0;
				}
	
			float wantedAngle = Mathf.SmoothDampAngle (transform.eulerAngles.y, target.eulerAngles.y + backAngle, ref yVelocity, smooth);
			float wantedAngle2 = Mathf.SmoothDampAngle (transform.eulerAngles.x, target.eulerAngles.x + Angle, ref xVelocity, smooth);
	
			// Fixed pitch of 30 and pivot height of 3.
			transform.eulerAngles = new Vector3(30,wantedAngle,0);
		
			Vector3 currentDirection = transform.rotation * -Vector3.forward;
		
			float targetDistance = AdjustLineOfSight(target.position + new Vector3(0,3,0), currentDirection);
		
			transform.position = target.position + new Vector3(0,3,0) + currentDirection * targetDistance;
			
			}
		else { // switch view //
			// Switch 1 reads element 0. Position snaps at once, while rotation eases in at a rate
			// of deltaTime*10.
			transform.position = cameraSwitchView[Switch-1].position;
			transform.rotation = Quaternion.Lerp(transform.rotation, cameraSwitchView[Switch-1].rotation, Time.deltaTime*10);
			}
	}
	void OnGUI(){
		if (hide==true){
		if(GUI.Button(CameraRect,string.Empty, CameraStyle)){
		Switch++;
			if (Switch>cameraSwitchView.Length-1){
				Switch=0;
			}
			}
			}
	}
	/// <summary>
	/// Returns the hit distance, or the full distance if nothing is hit. With the default mask of
	/// 0, no layer is tested.
	/// </summary>
	float AdjustLineOfSight(Vector3 target, Vector3 direction)
	{
		RaycastHit hit;
		if (Physics.Raycast(target, direction, out hit, distance, lineOfSightMask.value))
			return hit.distance;
		else 
			return distance;
	
	}
}
