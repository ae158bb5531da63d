/*
 * Simulates a two-wheeled bike each physics step. Start builds a separate WheelCollider per wheel,
 * sets suspension and friction, reads the shop upgrades and collects the position points.
 * FixedUpdate reads input, shifts gears automatically, eases the wanted revs and sets motor, brake
 * and steer per wheel. It also moves the visible wheels and axles to the ground and drives the
 * lights and particles. Engine revs follow the driven wheel's rpm times the gear ratio; torque is
 * the current torque times the gear ratio times an efficiency value looked up by revs.
 * MotorAnimation reads speed, currentGear, groundHit, SteerInput and position from here and sets
 * crash.
 */
using UnityEngine;

/// <summary>
/// The player's bike, the same bike as OpponentMotorControll3 driven by the player's axes, tilt,
/// brake key and booster instead of by waypoints. The shop's upgrades set its top revs, brake
/// and boost. It walks the position points as the rivals do, for the ranking.
/// </summary>
public class MotorControl : MonoBehaviour
{

	/// <summary>
	/// Per-wheel state: the visible wheel and axle, the collider object made for it, the axle's
	/// rest position and the spin angle shown on the wheel.
	/// </summary>
	private class WheelData
	{
		public Transform transform;
		public GameObject go;
		public WheelCollider col;
		public Transform axle;
		public Vector3 startPos;
		public float rotation;
		public float maxSteer;
		public bool motor;
		public float curY;
	}

	public float suspensionDistance = 0.2f;
	public float springs = 1000;
	public float dampers = 2;
	public Transform wheelFront;
	public Transform wheelBack;
	public Transform axleFront;
	public Transform axlelBack;
	public Transform bikeSteer;
	public bool AutomaticWheelRadius = true;
	public float wheelRadius = 0.25f;
	public float torque = 100;
	public float shiftTorque = 100;
	[HideInInspector]
	public float curTorque = 100;
	public float brakeTorque = 100;
	public float wheelWeight = 3;
	public Vector3 shiftSpeed = new Vector3 (0, -0.25f, 0);
	public Vector3 shiftCentre = new Vector3 (0, -0.25f, 0);
	public float maxSteerAngle = 30;
	public float maxTurn = 1.0F;
	public float shiftDownRPM = 1500;
	public float shiftUpRPM = 2500;
	public float idleRPM = 500;
	public Light[] brakeLights;
	public GameObject brakeParticle;
	public ParticleSystem shiftParticle;
	public ParticleSystem shiftParticle2;
	/// <summary>
	/// Index 0 is reverse with a negative ratio. Indexes 1 to 5 are forward gears, highest ratio
	/// first.
	/// </summary>
	public float[] gears = new float[] { -10, 9, 6, 4.5f, 3, 2.5f };
	public bool automatic = true;
	public float stiffness = 0.1f;
	public float swyStiffness = 0.1f;
	public GameObject waypointContainer;
	/// <summary>
	/// Indexed by motorRPM / efficiencyTableStep and clamped to the last entry. For example, 1800
	/// revs give index 7 and the value 1, and 5250 revs or more give the last entry.
	/// </summary>
	float[] efficiencyTable = new float[] { 0.6f, 0.65f, 0.7f, 0.75f, 0.8f, 0.85f, 0.9f, 1,  1,    0.95f, 0.8f, 0.7f, 0.6f, 0.5f, 0.45f, 0.4f, 0.36f, 0.33f, 0.30f, 0.20f, 0.10f, 0.05f};
	float efficiencyTableStep = 250.0F;
	/// <summary>
	/// The boost reserve, from 0 to 100. It drains 0.4 per step while boosting and refills 0.1 per
	/// step otherwise.
	/// </summary>
	float powerShift = 100f; 
	public JWheelDrive wheelDrive;
	public bool shift = true;
	[HideInInspector]
	public int currentGear = 1;
	[HideInInspector]
	public float motorRPM;
	[HideInInspector]
	public float speed;
	[HideInInspector]
	public float steer2;
	[HideInInspector]
	public bool groundHit;
	float wantedRPM;
	float curRotation;
	float brackF;
	[HideInInspector]
	public bool crash;
	float shiftDelay;
	/// <summary>
	/// The boost latch is cleared when the reserve reaches 0 and set again only once it refills
	/// past 20.
	/// </summary>
	bool shifmotor; 
	public bool brake;
	public bool start;
	public int pointNo;
	public Transform[] waypoints;

	public int currentWaypoint;
	public float SteerInput;
	public Vector3 position;
	float topRPM;

	WheelData[] wheels;
	/// <summary>
	/// One emitter clone per wheel, made on that wheel's first ground hit.
	/// </summary>
	private GameObject[] Particle = new GameObject[4];
	Vector3 steerRot;

	
	/// <summary>
	/// A collider is added to the visible wheel only to read the radius it takes from that object,
	/// then destroyed. The working collider sits on a new child at the wheel's position with the
	/// bike's rotation. A null wheel throws at once.
	/// </summary>
	WheelData SetWheelParams (Transform wheel, Transform axle, float maxSteer, bool motor, float curY)
	{
		if (wheel == null) {
			throw new System.Exception ("wheel not connected to script!");
		}
		WheelData data = new WheelData ();
		GameObject go = new GameObject ("WheelCollider");
		go.transform.parent = transform;
		go.transform.position = wheel.position;
		go.transform.eulerAngles = transform.eulerAngles;
		curY = axle.localPosition.y;
		//Radius	         
		wheel.gameObject.AddComponent<WheelCollider> ();
		WheelCollider col = (WheelCollider)go.AddComponent (typeof(WheelCollider));
		col.transform.localScale = wheel.transform.localScale;
		col.radius = wheel.transform.GetComponent<WheelCollider> ().radius;

		Destroy (wheel.gameObject.GetComponent<WheelCollider>());
		col.motorTorque = 0;
		
		data.transform = wheel;
		data.axle = axle;
		data.curY = curY;
		data.go = go;
		data.col = col;
		data.startPos = axle.transform.localPosition;
		data.maxSteer = maxSteer;
		data.motor = motor;
		
		return data;
	}
	
	void Start ()
	{
		// Index 0 is the front wheel and 1 the back. Rear-only braking tests wheels[1], and the
		// handlebar follows wheels[0].
		wheels = new WheelData[2];
		if (bikeSteer) steerRot = bikeSteer.eulerAngles;
		
		// Back makes only the rear wheel driven, Front only the front, and All both.
		bool hasMFront = wheelDrive == JWheelDrive.Front || wheelDrive == JWheelDrive.All;
		bool hasMBack = wheelDrive == JWheelDrive.Back || wheelDrive == JWheelDrive.All;
		
		wheels [0] = SetWheelParams (wheelFront, axleFront, maxSteerAngle, hasMFront, axleFront.localPosition.y);
		wheels [1] = SetWheelParams (wheelBack, axlelBack, 0.0f, hasMBack, axlelBack.localPosition.y);
		
		foreach (WheelData w in wheels) {
			WheelCollider c = w.col;
			c.suspensionDistance = suspensionDistance;
			
			JointSpring js = c.suspensionSpring;
			
			js.spring = springs;
			js.damper = dampers;
			c.suspensionSpring = js;
			
			// When AutomaticWheelRadius is on, the radius read from the wheel object is kept.
			if (!AutomaticWheelRadius) {
				c.radius = wheelRadius;
			}
			
			c.mass = wheelWeight;
			
			WheelFrictionCurve wf = c.forwardFriction;
			wf.asymptoteValue = 5000;
			wf.extremumSlip = 2;
			wf.asymptoteSlip = 20;
			wf.stiffness = stiffness;
			c.forwardFriction = wf;

			wf = c.sidewaysFriction;
			wf.asymptoteValue = 7500;
			wf.asymptoteSlip = 2;
			wf.stiffness = swyStiffness;
			c.sidewaysFriction = wf;



		}
		// The shop's upgrades: Speed sets the top revs, Brake the brake torque and Power the boost.
		// Until the IMGUI menu seeds them, the bike has their base values.
		topRPM = PlayerPrefs.GetInt ("Speed", 700) * 10;
		brakeTorque = PlayerPrefs.GetInt ("Brake", 600);
		// With the default prefs, topRPM is 7000 and shiftTorque is 100 × 1.1 = 110.
		shiftTorque = torque * (1 + PlayerPrefs.GetFloat ("Power", 0.1f));
		// The same position points as the rivals', so Common compares like with like. Any other
		// World value keeps the container assigned in the inspector.
		if(PlayerPrefs.GetInt("World")==1)
		{
			waypointContainer = GameObject.Find("Position1");
		}
		else if(PlayerPrefs.GetInt("World")==2)
		{
			waypointContainer = GameObject.Find("Position2");
		}
		else if(PlayerPrefs.GetInt("World")==3)
		{
			waypointContainer = GameObject.Find("Position3");
		}
		// This has to come after the container choice, because the points are read from that
		// container once, here.
		GetWaypoints();
	}
	
	void Update ()
	{
		// The velocity magnitude times 3.6; the animation, gear and brake rules all compare
		// against this value.
		speed = rigidbody.velocity.magnitude*3.6F;
		
		if (Input.GetKeyDown ("page up")) {
			ShiftUp ();
		}
		
		if (Input.GetKeyDown ("page down")) {
			ShiftDown ();
		}
		
	}
	

	
	
	public void ShiftUp ()
	{
		float curTime = Time.timeSinceLevelLoad;
		// Shifts are refused until shiftDelay has passed: one second after shifting up, 0.1 s
		// after shifting down.
		if (curTime < shiftDelay)
			return;
		
		// The top gear is gears.Length - 1, which is 5 with the default table.
		if (currentGear < gears.Length - 1) {
			currentGear++;
			shiftDelay = curTime + 1;
		}
	}
	
	public void ShiftDown ()
	{
		float curTime = Time.timeSinceLevelLoad;
		if (curTime < shiftDelay)
			return;
		
		
		if (currentGear > 0) {
			currentGear--;
			shiftDelay = curTime + 0.1f;
		}
	}
	
	void FixedUpdate ()
	{
		float delta = Time.fixedDeltaTime;
		
		rigidbody.centerOfMass = shiftCentre;
		NavigateTowardsWaypoint ();
		// Steering from the axis and the phone's tilt, throttle from the vertical axis (negative
		// reverses), brake while Space is held.
		float vert = 0;
		float motor = 0;
		if (!crash) {
			// The keyboard axis and the tilt x are added, then clamped to -1..1. During a crash
			// SteerInput keeps its last value, and throttle and steer stay 0.
			SteerInput = Mathf.Clamp (Input.GetAxis ("Horizontal") + Input.acceleration.x, -1, 1);
			vert = SteerInput;
			motor = Input.GetAxis ("Vertical");
		}
		brake = Input.GetKey (KeyCode.Space);
		// The booster: a touch on CoinAct's booster button (touch y flipped to GUI space) or
		// LeftShift.
		shift = Input.GetKey (KeyCode.LeftShift);
		foreach (Touch touch in Input.touches) {
			// Ended and canceled touches don't count.
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && GetComponent<CoinAct> ().BoosterRect.Contains (new Vector2 (touch.position.x, Screen.height - touch.position.y))) {
				shift = true;
			}
		}

		// At the start of a race the bike holds still: no throttle, no steering, brakes on, no
		// power shift.
		if (start == true) {
			motor = 0;
			brake = true;
			vert = 0;
			shift = false;
		}

		foreach (Light l in brakeLights) {
			// Each step the lights move 10% of the way toward full when braking, reversing or
			// below 1 km/h, and toward off otherwise.
			if (brake || motor < 0 || speed < 1)
				l.intensity = Mathf.Lerp (l.intensity, 1, 0.1f);
			else
				l.intensity = Mathf.Lerp (l.intensity, 0, 0.1f);
		}
		
		steer2 = Mathf.LerpAngle (steer2, vert * maxSteerAngle, Time.deltaTime * 10);
		if (bikeSteer) {
			bikeSteer.localEulerAngles = new Vector3 (steerRot.x, Mathf.LerpAngle (bikeSteer.localEulerAngles.y, wheels [0].col.steerAngle, 0.2f), steerRot.z);
		}
		
		Vector3 dirEuler = transform.eulerAngles;
		// The lean target grows with speed up to 100 km/h. For example, steer2 20, maxTurn 1 and
		// speed 50 give a target of -10 degrees. Crashed bikes keep their rotation.
		dirEuler.z = Mathf.LerpAngle (dirEuler.z, -steer2 * maxTurn * Mathf.Clamp (speed / 100, 0, 1), 0.1f);
		if (crash==false)
		transform.eulerAngles = dirEuler;
		
		
		// Automatic rules, in order. From gear 1 with throttle back, go to reverse below 1 km/h.
		// From reverse with throttle forward, go to gear 1 below 5. Otherwise shift up above
		// shiftUpRPM while accelerating without the brake, and down below shiftDownRPM from gear 2
		// upward.
		if (automatic && currentGear == 1 && motor < 0) {
			if (speed < 1) {
				ShiftDown ();
			} else {
			}
		} else if (automatic && currentGear == 0 && motor > 0) {
			if (speed < 5) {
				ShiftUp ();
			} else {
			}
		} else if  (automatic && motorRPM > shiftUpRPM && motor > 0 && !brake) {
			ShiftUp ();
		} else if (automatic && motorRPM < shiftDownRPM && currentGear>1) {
			ShiftDown ();
		}
		
		// Moving the centre of mass along z with throttle tips the bike. In reverse the throttle
		// sign is flipped below gears[0] × -10, which is 100 km/h with the default table.
		if (currentGear == 0) {
			shiftCentre.z = -motor / 5;
			
			if (speed < gears [0] * -10) {
				motor = -motor;
			}
		} else {
			shiftCentre.z = -(motor / currentGear) / 3;
		}
		
		
		
		// Eases 10% per step toward the upgraded top revs (Speed * 10) times motor.
		wantedRPM = ((topRPM) * motor) * 0.1f + wantedRPM * 0.9f;
		
		float rpm = 0;
		int motorizedWheels = 0;
		bool floorContact = false;
		int particleNo = 0;
		
		foreach (WheelData w in wheels) {
			WheelCollider c = w.col;
			
			if (w.motor) {
				// With the brake held in first gear, the revs come from throttle × idleRPM instead
				// of the wheel, and the centre of mass rocks with PingPong while the throttle is
				// open.
				if (brake && currentGear == 1) {	
					rpm += motor * idleRPM;
					
					if (rpm > 1) {
						shiftCentre.z = Mathf.PingPong (Time.time * (motor * 5), 0.5f) - 0.25f;
					} else {
						shiftCentre.z = 0;
					}
				} else {
					rpm += c.rpm;
				}
				
				
				motorizedWheels++;
			}
			
			// Braking acts on the back wheel only; reverse throttle acts on both wheels. Above 500
			// wheel rpm and 60 km/h the wheel gets -brakeTorque as motor torque and the throttle
			// is cut; otherwise it gets a fixed 50.
			if (brake || motor < 0) {
				if (motor < 0 || (brake && w == wheels [1])) {
					
					if (brake && motor > 0) {
						brackF = Mathf.Lerp (brackF, 10f, motor * Time.deltaTime);
					} else {
						brackF = Mathf.Lerp (brackF, 5f, 0.2f * Time.deltaTime);
					}
					
					if (c.rpm > 500 && speed > 60) {
						motor = 0;
						c.motorTorque = -brakeTorque;
						
						
						
					} else {
						c.motorTorque = 50;
					}
				}
			} else {
				// Off the brake, the collider's brake torque is 1 under throttle and 200 when
				// coasting.
				if (motor != 0)
					c.brakeTorque = 1;
				else
					c.brakeTorque = 200;
				
				if (speed > 1) {
					if (speed > 20) {
						brackF = Mathf.Lerp (brackF, 1f, 0.01f);
					} else {
						brackF = Mathf.Lerp (brackF, 3f, 0.01f);
					}
				} else {
					brackF = Mathf.Lerp (brackF, 0f, 0.01f);
				}
				
				curRotation = w.rotation;
			}
			
			
			///shift gear
			if (shift && speed > 5 && shifmotor  && vert<=0.04f && vert>=-0.04f) {
				if (powerShift == 0) {
					shifmotor = false;
				}
				powerShift = Mathf.MoveTowards (powerShift, 0, 0.4f);
				// While reserve remains the torque is shiftTorque, 110 with the defaults, and the
				// exhausts ease toward 50.
				curTorque = powerShift > 0 ? shiftTorque : torque;
				shiftCentre.y = shiftSpeed.y;
				shiftCentre.z = shiftSpeed.z;
				shiftParticle.emissionRate = Mathf.Lerp (shiftParticle.emissionRate, powerShift > 0 ? 50 : 0, 0.4f);
				shiftParticle2.emissionRate = Mathf.Lerp (shiftParticle2.emissionRate, powerShift > 0 ? 50 : 0, 0.4f);
			} else {
				if (powerShift > 20) {
					shifmotor = true;
				}
				powerShift = Mathf.MoveTowards (powerShift, 100, 0.1f);
				curTorque = torque;
				shiftCentre.y = -0.6f;
				shiftParticle.emissionRate = Mathf.Lerp (shiftParticle.emissionRate, 0, 0.4f);
				shiftParticle2.emissionRate = Mathf.Lerp (shiftParticle2.emissionRate, 0, 0.4f);
			}
			
			// The spin angle advances rpm × 360 / 60 degrees per second and wraps into 0..360.
			w.rotation = Mathf.Repeat (w.rotation + delta * c.rpm * 360.0f / 60f, 360.0f);
			
			w.transform.localRotation = Quaternion.Euler (w.rotation, 0, 0);
	 		
			Vector3 pos = w.axle.localPosition;
			
			WheelHit hit;		
			if (c.GetGroundHit (out hit)) {
				if (brakeParticle) {
					if (Particle [particleNo] == null) {
						Particle [particleNo] = (GameObject)Instantiate (brakeParticle, w.transform.position, Quaternion.identity);
						Particle [particleNo].name = "WheelParticle";
						Particle [particleNo].transform.parent = transform;
					}
				
					ParticleEmitter particles = Particle [particleNo].GetComponent<ParticleEmitter> ();
					// Skid particles start on the back wheel when braking or when brackF is above
					// 3, and on either wheel under reverse throttle. They start only above 10 km/h
					// in a forward gear.
					if (brake ||brackF>3 || motor<0) {
						if (speed > 10  && currentGear > 0) {
							if (motor<0 || (brake ||brackF>3) && w == wheels [1]) {
								particles.emit = true;
							}
						} else {
							particles.emit = false;
						}
					} else {
						particles.emit = false;
					}
				}

				// The axle drops by how far the wheel centre sits above the hit point beyond the
				// radius, then is clamped to at most its rest height curY.
				pos.y -= Vector3.Dot (w.transform.position - hit.point, Vector3.up / transform.lossyScale.x) - c.radius;
				
				pos.y = Mathf.Clamp (pos.y, -10, w.curY);
				floorContact = floorContact || (w.motor);
				if (crash == false)
					rigidbody.angularDrag = 10;
				else
					rigidbody.angularDrag = 0;
				groundHit = true;
				
			} else {
				groundHit=false;
				rigidbody.angularDrag = 0;
				// The downward force of 1000 is added once for each wheel off the ground.
				rigidbody.AddForce(0,-1000,0);
				if (Particle [particleNo] != null) {
					ParticleEmitter particles = Particle [particleNo].GetComponent<ParticleEmitter> ();
					particles.emit = false;
				}
				// Off the ground, the axle hangs at full suspension travel below its starting
				// height.
				pos.y = w.startPos.y - suspensionDistance;
				
				
			}
			particleNo++;
			w.axle.localPosition = pos;			
		}
		
		if (motorizedWheels>1) {
			rpm /= motorizedWheels;
		}
		
		// The revs move 5% of the way each step toward |rpm × gear ratio| and fall back to 5200
		// once past 5500. For example, a wheel at 300 rpm in gear 2 gives a target of 2700.
		motorRPM = 0.95f * motorRPM + 0.05f * Mathf.Abs (rpm * gears [currentGear]);
		if (motorRPM > 5500)
			motorRPM = 5200;
		
		int index = (int)(motorRPM / efficiencyTableStep);
		if (index >= efficiencyTable.Length) {
			index = efficiencyTable.Length - 1;
		}
		
		if (index < 0) {
			index = 0;
		}
		// For example, torque 100, gear 2 (ratio 9) and 1800 revs (index 7, value 1) give 900.
		float newTorque = curTorque * gears [currentGear] * efficiencyTable [index];
		foreach (WheelData w in wheels) {
			WheelCollider c = w.col;
			
			if (w.motor) {
				
				
				// A driven wheel gets no torque once it spins faster than the wanted revs.
				// Otherwise its torque eases 10% toward newTorque, and it is left unchanged while
				// braking.
				if (Mathf.Abs (c.rpm) > Mathf.Abs (wantedRPM)) {
					c.motorTorque = 0;
				} else {
					float currentTorque = c.motorTorque;
					
					if (!brake) {				
						
						c.motorTorque = (currentTorque * 0.9f) + (newTorque * 0.1f);
						
					}
				}
			}
			
			if (brake) {
				c.steerAngle = Mathf.Lerp (c.steerAngle, vert * w.maxSteer, 0.1f);
			} else {
				// Steering narrows with speed. At 90 km/h and scale 1 the divisor is 3, so the
				// front wheel's range is 30 / 3 = 10 degrees times the steer input. Up to 30 km/h
				// the full angle applies.
				float steeringFix = Mathf.Clamp (speed / transform.lossyScale.x / maxSteerAngle, 1, maxSteerAngle);
				c.steerAngle = vert * (w.maxSteer / steeringFix);
			}
		}
		// After a crash, position holds the current position point, where the bike is put back.
		if (crash) {
			shiftCentre = Vector3.zero;
			position = waypoints[currentWaypoint].position;
		}
		
	}//fixed end

	void GetWaypoints ()
	{
		// GetComponentsInChildren includes the container itself, hence one slot fewer. pointNo
		// becomes the number of points, 12 for the loops Scenes builds, so the wrap point is
		// point12.
		Transform[] waypointsAll = waypointContainer.GetComponentsInChildren<Transform>()as Transform[];
		waypoints = new Transform[waypointsAll.Length - 1];
		int count1 = 0;
		pointNo = waypointsAll.Length - 1;
		foreach (Transform t1 in waypointsAll) {
			if (t1 != waypointContainer.transform) {
				waypoints [count1] = t1;
				count1 = count1 + 1;
			}
		}
	}

	void NavigateTowardsWaypoint ()
	{
		// The distance is taken at the bike's own height, ignoring the point's y.
		Vector3 relativePostion = transform.InverseTransformPoint (new Vector3 (waypoints [currentWaypoint].position.x, transform.position.y, waypoints [currentWaypoint].position.z));
		
		// The rivals' rule for position points: within 10 units, wrapping at "point" + pointNo.
		if (relativePostion.magnitude < 10) {
			if (waypoints [currentWaypoint].name.Equals ("point" + pointNo)) {
				currentWaypoint = 0;
			} else {
				currentWaypoint++;
			}
		}
	}

}
