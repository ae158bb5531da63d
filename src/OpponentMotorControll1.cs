/*
 * Drives a computer-controlled two-wheeled racer. Start builds one physics wheel per visual wheel,
 * tunes its suspension and friction, and loads two waypoint lists picked by the saved "World"
 * preference. Each physics step, FixedUpdate steers toward the current route waypoint and advances
 * a separate position-waypoint index. It then works out gas, automatic gear changes, brake lights,
 * body lean, brake particles, axle offsets and motor torque. Navigation writes SteerInput, brake
 * and shift, which the same step then reads, while motorRPM, currentGear, powerShift and
 * shiftDelay carry over between steps. Start must run first, because it creates the wheels and the
 * waypoint arrays.
 */
using UnityEngine;

public class OpponentMotorControll1 : MonoBehaviour
{

    public bool showNormalGizmos = false;
    public GameObject checkForActive;
    public Transform wheelFront;
    public Transform wheelBack;
    public Transform axleFront;
    public Transform axlelBack;
    public Transform bikeSteer;
    public Light[] brakeLights;
    public GameObject brakeParticle;
    public bool start;
    public bool stop;
    public int pointNo;
    public int PointPos;
    public Vector3 position;
    public ParticleSystem shiftParticle;
    public ParticleSystem shiftParticle2;
    public GameObject waypointContainer;
    public GameObject waypointContainerPos;
    public JWheelDrive wheelDrive;
    public Texture2D shiftGUI;
    /// <summary>
    /// Time since level load before which ShiftUp and ShiftDown do nothing; an up-shift pushes it 1
    /// s ahead, a down-shift 0.1 s.
    /// </summary>
    private float shiftDelay = 0;
    /// <summary>
    /// One brake-particle object per wheel, indexed by the wheel loop counter and created on a
    /// wheel's first ground contact; with two wheels only slots 0 and 1 are filled.
    /// </summary>
    private GameObject[] Particle = new GameObject[4];
    public float suspensionDistance = 0.2f;
    public float springs = 1000.0f;
    public float dampers = 2.0f;

    public bool AutomaticWheelRadius = true;
    public float wheelRadius = 0.25f;

    public float torque = 100.0f;
    public float shiftTorque = 100;
    [HideInInspector]
    public float curTorque = 100;

    public float brakeTorque = 50.0f;
    public float wheelWeight = 3.0f;

    public float shiftDownRPM = 1500.0f;
    public float shiftUpRPM = 2500.0f;
    public float idleRPM = 500.0f;


    /// <summary>
    /// Only y and z are read; they are copied into shiftCentre while a power-shift burst runs.
    /// </summary>
    public Vector3 shiftSpeed = new Vector3(0, -0.25f, 0);
    /// <summary>
    /// Assigned to the rigidbody's centre of mass at the top of each FixedUpdate, so changes made
    /// later in a step take effect on the next one.
    /// </summary>
    public Vector3 shiftCentre = new Vector3(0, -0.25f, 0);
    public float maxSteerAngle = 30.0f;
    public float maxTurn = 1.0f;
    public float stiffness = 0.1f;
    public float swyStiffness = 0.1f;

    [HideInInspector]
    public float motorRPM;
    [HideInInspector]
    public float speed;
    [HideInInspector]
    public float steer2;

    [HideInInspector]
    public bool groundHit;
    /// <summary>
    /// Smoothed target that moves 10% per step toward 5500 * gas, so gas 0.5 settles at 2750; a
    /// driven wheel spinning faster than this gets no motor torque.
    /// </summary>
    private float wantedRPM = 0.0f;
    private float curRotation;
    /// <summary>
    /// Smoothed braking intensity; values above 3 switch on rear-wheel brake particles.
    /// </summary>
    private float brackF;

    /// <summary>
    /// Index 0 is reverse, and its negative ratio flips the torque sign; index 1 is first gear.
    /// currentGear indexes this array, which is why ShiftUp stops at Length - 1.
    /// </summary>
    public float[] gears = { -10.0f, 9.0f, 6.0f, 4.5f, 3.0f, 2.5f };
    public bool automatic = true;
    [HideInInspector]
    public bool crash;
    /// <summary>
    /// Power-shift latch: set once powerShift has refilled above 20, cleared after the burst drains
    /// to 0.
    /// </summary>
    private bool shifmotor;
    public bool hurdelHit;
    public bool brake;
    /// <summary>
    /// Torque factor per 250-RPM band of motorRPM, e.g. 1800 RPM gives index 7, factor 1.0; indices
    /// past the end clamp to the last entry.
    /// </summary>
    private float[] efficiencyTable = {
				0.6f,
				0.65f,
				0.7f,
				0.75f,
				0.8f,
				0.85f,
				0.9f,
				1.0f,
				1.0f,
				0.95f,
				0.8f,
				0.7f,
				0.6f,
				0.5f,
				0.45f,
				0.40f,
				0.36f,
				0.33f,
				0.30f,
				0.20f,
				0.10f,
				0.05f
				};
    private float efficiencyTableStep = 250;

    /// <summary>
    /// Burst budget between 0 and 100. It is updated inside the wheel loop, so twice per step: it
    /// drains 0.4 during a burst and refills 0.1 otherwise. From 100 a burst lasts 250 iterations,
    /// about 125 steps.
    /// </summary>
    private float powerShift = 100;

    public bool shift = true;
    [HideInInspector]
    public int currentGear = 1;

    public int level;

    /// <summary>
    /// Per-wheel bundle: visual transform, created collider object, axle moved for suspension
    /// display, axle start position, spin angle in degrees, steer limit, driven flag, and the
    /// highest local y the axle may take.
    /// </summary>
    class WheelData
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
    };
    private WheelData[] wheels;
    private Vector3 steerRot;

    public Transform[] waypoints;
    public Transform[] waypointsPos;
    public int currentWaypoint = 0;
    public int currentWaypointPos = 0;
    public float SteerInput;
    public Transform backBody;
    /// <summary>
    /// Creates a child collider object at the wheel's position, aligned with the bike. It takes the
    /// radius from a temporary WheelCollider added to the visual wheel and then destroyed. The
    /// incoming curY is replaced by the axle's local y. Throws when wheel is null.
    /// </summary>
    private WheelData SetWheelParams(Transform wheel, Transform axle, float maxSteer, bool motor, float curY)
    {
        if (wheel == null)
            throw new System.Exception("wheel not connected to script!");

        WheelData res = new WheelData();
        GameObject go = new GameObject("WheelCollider");
        go.transform.parent = transform;
        go.transform.position = wheel.position;
        go.transform.eulerAngles = transform.eulerAngles;

        curY = axle.localPosition.y;
        wheel.transform.gameObject.AddComponent<WheelCollider>();

        WheelCollider col = (WheelCollider)go.AddComponent(typeof(WheelCollider));
        col.transform.localScale = wheel.transform.localScale;
        col.radius = wheel.transform.GetComponent<WheelCollider>().radius;
        Destroy(wheel.transform.GetComponent<WheelCollider>());
        col.motorTorque = 0;

        res.transform = wheel;
        res.axle = axle;
        res.curY = curY;
        res.go = go;
        res.col = col;
        res.startPos = axle.transform.localPosition;
        res.maxSteer = maxSteer;
        res.motor = motor;

        return res;
    }


    void Start()
    {
        // Exactly two wheels: index 0 is the front, which steers up to maxSteerAngle, and index 1
        // the rear, which gets 0. Later code recognises the rear wheel as wheels[1].
        wheels = new WheelData[2];
        if (bikeSteer) steerRot = bikeSteer.eulerAngles;

        var front = wheelDrive == JWheelDrive.Front || wheelDrive == JWheelDrive.All;
        var back = wheelDrive == JWheelDrive.Back || wheelDrive == JWheelDrive.All;
        wheels[0] = SetWheelParams(wheelFront, axleFront, maxSteerAngle, front, axleFront.localPosition.y);
        wheels[1] = SetWheelParams(wheelBack, axlelBack, 0, back, axlelBack.localPosition.y);
        foreach (var wheel in wheels)
        {
            WheelCollider col = wheel.col;
            col.suspensionDistance = suspensionDistance;
            // Spring and friction curves are structs, so each is copied, changed and assigned
            // back; changing the copy alone would have no effect.
            JointSpring spring = col.suspensionSpring;
            spring.spring = springs;
            spring.damper = dampers;
            col.suspensionSpring = spring;

            if (!AutomaticWheelRadius)
                col.radius = wheelRadius;

            col.mass = wheelWeight;
            WheelFrictionCurve cur = col.forwardFriction;
            cur.asymptoteValue = 5000.0f;
            cur.extremumSlip = 2.0f;
            cur.asymptoteSlip = 20.0f;
            cur.stiffness = stiffness;
            col.forwardFriction = cur;
            cur = col.sidewaysFriction;
            cur.asymptoteValue = 7500.0f;
            cur.asymptoteSlip = 2.0f;
            cur.stiffness = swyStiffness;
            col.sidewaysFriction = cur;
        }
        // Worlds 1 to 3 pick their containers by scene object name; any other value keeps the
        // containers set in the inspector.
        if (PlayerPrefs.GetInt("World") == 1)
        {
            waypointContainer = GameObject.Find("WayPointsContainer1");
            waypointContainerPos = GameObject.Find("Position1");

        }
        else if (PlayerPrefs.GetInt("World") == 2)
        {
            waypointContainer = GameObject.Find("WayPointsContainer2");
            waypointContainerPos = GameObject.Find("Position2");
        }
        else if (PlayerPrefs.GetInt("World") == 3)
        {
            waypointContainer = GameObject.Find("WayPointsContainer3");
            waypointContainerPos = GameObject.Find("Position3");
        }
        // Both lists must be filled here because FixedUpdate indexes them directly.
        GetWaypointsPosition();

        GetWaypoints();

    }


    void Update()
    {
        // Rigidbody velocity is in m/s; multiplying by 3.6 gives km/h, the unit every speed
        // threshold below uses.
        speed = rigidbody.velocity.magnitude * 3.6f;
        if (!automatic && Input.GetKeyDown(KeyCode.PageUp)) ShiftUp();
        if (!automatic && Input.GetKeyDown(KeyCode.PageDown)) ShiftDown();

    }

    /// <summary>
    /// Ignored while the delay window is open or in the top gear; a successful shift blocks further
    /// shifts for 1 s.
    /// </summary>
    public void ShiftUp()
    {
        var time = Time.timeSinceLevelLoad;
        if (time < shiftDelay) return;
        if (currentGear < gears.Length - 1)
        {
            currentGear++;
            shiftDelay = time + 1;
        }
    }
    /// <summary>
    /// Gear 0 (reverse) is the floor; a successful shift blocks shifts for 0.1 s.
    /// </summary>
    public void ShiftDown()
    {
        var time = Time.timeSinceLevelLoad;
        if (time < shiftDelay) return;
        if (currentGear > 0)
        {
            currentGear--;
            shiftDelay = time + 0.1f;
        }
    }
    void FixedUpdate()
    {
        var dt = Time.fixedDeltaTime;

        rigidbody.centerOfMass = shiftCentre;

        var st = 0.0f;
        var gas = 0.0f;

        // Gas and steering come only from navigation when the object is active, not crashed, and
        // checkForActive is unset or active; otherwise the waypoint indices also stay put.
        if (this.active && !crash)
        {
            if (checkForActive == null || checkForActive.active)
            {
                gas = 1.0f;
                NavigateTowardsWaypoint();
                NavigateTowardsWaypointPos();
                st = SteerInput;
            }
        }

        // start or stop holds the bike in place: no gas or steering, brake forced on and power
        // shift disabled.
        if (start || stop)
        {
            gas = 0.0f;
            brake = true;
            st = 0.0f;
            shift = false;
        }
        else
        {
            // Whenever neither start nor stop is set, this rival rides at half gas: 1.0 above
            // becomes 0.5, and a crashed or inactive bike keeps 0.
            gas *= 0.5f;

        }


        // Lights fade 10% per step toward full when braking, reversing or below 1 km/h, and toward
        // off otherwise.
        foreach (var l in brakeLights)
        {
            if (brake || gas < 0 || speed < 1.0f)
                l.intensity = Mathf.Lerp(l.intensity, 1.0f, 0.1f);
            else
                l.intensity = Mathf.Lerp(l.intensity, 0.0f, 0.1f);
        }

        // Eases toward the target angle at a rate of 10 per second; this value feeds only the lean
        // below.
        steer2 = Mathf.LerpAngle(steer2, st * maxSteerAngle, Time.deltaTime * 10.0f);
        // The handlebar follows the front collider's actual steer angle, 20% per step, keeping its
        // start x and z.
        if (bikeSteer)
            bikeSteer.localEulerAngles = new
                Vector3(steerRot.x,
                        Mathf.LerpAngle(bikeSteer.localEulerAngles.y, wheels[0].col.steerAngle, 0.2f), steerRot.z);

        Vector3 angles = transform.eulerAngles;
        // Target roll is -steer2 * maxTurn * clamp(speed/100, 0, 1); e.g. steer2 15, maxTurn 1 and
        // 50 km/h give -7.5 degrees, approached 10% per step. It is not applied while crashed.
        angles.z = Mathf.LerpAngle(angles.z, -steer2 * maxTurn * Mathf.Clamp(speed / 100, 0, 1), 0.1f);
        if (!crash) transform.eulerAngles = angles;

        // Automatic gearbox, checked in order: first to reverse when gas is negative and below 1
        // km/h; reverse to first below 5 km/h with positive gas; up-shift above shiftUpRPM unless
        // braking; down-shift below shiftDownRPM but never below first.
        if (automatic && currentGear == 1 && gas < 0)
        {
            if (speed < 1.0f)
                ShiftDown();
        }
        else
            if (automatic && currentGear == 0 && gas > 0)
            {
                if (speed < 5.0f)
                    ShiftUp();
            }
            else
                if (automatic && motorRPM > shiftUpRPM && gas > 0 && !brake) ShiftUp();
                else
                    if (automatic && motorRPM < shiftDownRPM && currentGear > 1) ShiftDown();

        if (currentGear == 0)
        {
            // In reverse, gas is negated below gears[0] * -10 = 100 km/h, so the reverse ratio's
            // sign drives the bike backward.
            shiftCentre.z = -gas / 5;
            if (speed < gears[0] * -10.0f)
                gas = -gas;
        }
        else shiftCentre.z = -(gas / (currentGear)) / 3;

        wantedRPM = 5500.0f * gas * 0.1f + wantedRPM * 0.9f;


        // rpm adds up over the driven wheels and is averaged after the loop.
        var rpm = 0.0f;
        var motorizedWheels = 0;
        bool floorContact = false;
        int particleNo = 0;

        foreach (var wheel in wheels)
        {
            WheelCollider col = wheel.col;



            if (wheel.motor)
            {
                // Braking in first gear, the engine reads gas * idleRPM instead of the wheel rpm.
                // Gas 0.5 gives 250, so the centre of mass rocks between -0.25 and 0.25 along z.
                if (brake && currentGear == 1)
                {
                    rpm += gas * idleRPM;
                    if (rpm > 1.0f)
                    {
                        shiftCentre.z = Mathf.PingPong(Time.time * (gas * 5.0f), 0.5f) - 0.25f;
                    }
                    else shiftCentre.z = 0.0f;
                }
                else
                    rpm += col.rpm;
                motorizedWheels++;
            }

            // Only the rear wheel under brake, or any wheel when gas is negative. Above 500 rpm
            // and 60 km/h it gets -brakeTorque and gas is zeroed for the rest of this step;
            // otherwise it gets 50.
            if (brake || gas < 0)
            {
                if (gas < 0 || (brake && wheel == wheels[1]))
                {
                    if (brake && gas > 0)
                        brackF = Mathf.Lerp(brackF, 10f, gas * Time.deltaTime);
                    else
                        brackF = Mathf.Lerp(brackF, 5f, 0.2f * Time.deltaTime);
                    if (col.rpm > 500 && speed > 60)
                    {
                        gas = 0;
                        col.motorTorque = -brakeTorque;
                    }
                    else
                        col.motorTorque = 50;
                }
            }
            else
            {
                // Off the brake, coasting applies 200 brake torque and throttle applies 1. brackF
                // drifts 1% per wheel per step toward 1 above 20 km/h, 3 between 1 and 20 km/h,
                // and 0 when nearly stopped.
                wheel.col.brakeTorque = gas == 0 ? 200 : 1;
                if (speed > 1.0f)
                {
                    if (speed > 20f)
                        brackF = (brackF = Mathf.Lerp(brackF, 1f, 0.01f));
                    else
                        brackF = (brackF = Mathf.Lerp(brackF, 3f, 0.01f));
                }
                else
                    brackF = (brackF = Mathf.Lerp(brackF, 0f, 0.01f));
                curRotation = wheel.rotation;
            }
            // A burst needs shift allowed, more than 5 km/h, the latch set and |st| below 0.2.
            // While budget remains it uses shiftTorque and the shiftSpeed centre of mass. After a
            // full drain, refilling past 20 takes about 201 iterations before the latch sets
            // again.
            if (shift && speed > 5f && shifmotor && st < 0.2f && st > -0.2f)
            {
                if (powerShift == 0)
                    shifmotor = false;
                powerShift = Mathf.MoveTowards(powerShift, 0, 0.4f);
                curTorque = powerShift > 0 ? shiftTorque : torque;
                shiftCentre.y = shiftSpeed.y;
                shiftCentre.z = shiftSpeed.z;
                shiftParticle.emissionRate = Mathf.Lerp(shiftParticle.emissionRate, powerShift > 0 ? 50 : 0f, 0.4f);
                shiftParticle2.emissionRate = Mathf.Lerp(shiftParticle2.emissionRate, powerShift > 0 ? 50 : 0f, 0.4f);
            }
            else
            {
                if (powerShift > 20)
                    shifmotor = true;
                powerShift = Mathf.MoveTowards(powerShift, 100f, 0.1f);
                curTorque = torque;
                shiftCentre.y = -0.6f;
                shiftParticle.emissionRate = Mathf.Lerp(shiftParticle.emissionRate, 0f, 0.4f);
                shiftParticle2.emissionRate = Mathf.Lerp(shiftParticle2.emissionRate, 0f, 0.4f);
            }
            // Spin in degrees is rpm * 360 / 60 per second times dt, wrapped into [0, 360).
            wheel.rotation = Mathf.Repeat(wheel.rotation + dt * col.rpm * 360 / 60, 360);
            wheel.transform.localRotation = Quaternion.Euler(wheel.rotation, 0, 0);

            var axlePos = wheel.axle.localPosition;

            // пружинка
            WheelHit hit;
            if (col.GetGroundHit(out hit))
            {
                if (brakeParticle)
                {
                    if (Particle[particleNo] == null)
                    {
                        Particle[particleNo] = Instantiate(brakeParticle, wheel.transform.position, Quaternion.identity) as GameObject;
                        Particle[particleNo].name = "WheelParticle";
                        Particle[particleNo].transform.parent = transform;
                    }

                    var em = Particle[particleNo].GetComponent<ParticleEmitter>();

                    // Particles need braking, brackF above 3 or reversed gas, above 10 km/h in a
                    // forward gear. Reversed gas lights any wheel; braking or a high brackF only
                    // the rear. If the outer test passes and the inner one fails, the emitter
                    // keeps its previous state.
                    if ((brake || brackF > 3.0f || gas < 0) && speed > 10f && currentGear > 0)
                    {
                        if (gas < 0 || (brake || brackF > 3.0f) && (wheel == wheels[1]))
                        {
                            em.emit = true;
                        }
                    }
                    else em.emit = false;
                }
                // The axle moves by the wheel centre's height above the contact point minus the
                // radius, scaled by lossyScale.x into local units. It is then clamped between -10
                // and its rest height.
                axlePos.y -= Vector3.Dot(wheel.transform.position -
                     hit.point, Vector3.up / transform.lossyScale.x) - col.radius;
                axlePos.y =
                    Mathf.Clamp(axlePos.y, -10.0f, wheel.curY);
                floorContact = floorContact || wheel.motor;

                // High angular drag steadies the bike while it touches the ground; a crashed bike
                // gets none so it can tumble.
                if (!crash) rigidbody.angularDrag = 10.0f;
                else rigidbody.angularDrag = 0;
                groundHit = true;

            }
            else
            {
                // Airborne: each wheel adds a 1000 N downward push, stops its particles and hangs
                // at full extension. groundHit ends up reflecting the rear wheel, which the loop
                // checks last.
                groundHit = false;
                rigidbody.angularDrag = 0.0f;
                rigidbody.AddForce(0.0f, -1000.0f, 0.0f);

                if (Particle[particleNo] != null)
                {
                    var em = Particle[particleNo].GetComponent<ParticleEmitter>();
                    em.emit = false;
                }

                axlePos.y = wheel.startPos.y - suspensionDistance;
            }

            particleNo++;

            wheel.axle.localPosition = axlePos;
        }

        if (motorizedWheels > 1)
        {
            rpm = rpm / motorizedWheels;
        }

        // Moves 5% per step toward |average rpm * gear ratio|; e.g. 300 wheel rpm in first (ratio
        // 9) targets 2700. Readings above 5500 drop to 5200.
        motorRPM = 0.95f * motorRPM + 0.05f * Mathf.Abs(rpm * gears[currentGear]);
        if (motorRPM > 5500.0f) motorRPM = 5200;

        // Band index, e.g. 2700 / 250 = 10.8, which truncates to 10 and gives factor 0.8.
        var eff = (int)(motorRPM / efficiencyTableStep);
        if (eff >= efficiencyTable.Length)
            eff = efficiencyTable.Length - 1;
        if (eff < 0)
            eff = 0;
            // e.g. torque 100 in first at factor 0.8 gives 9 * 80 = 720; the reverse ratio makes
            // the result negative.
            var newTorque = curTorque * gears[currentGear] * efficiencyTable[eff];

            foreach (var wheel in wheels)
            {
                WheelCollider col = wheel.col;

                if (wheel.motor)
                {
                    // Torque is cut above wantedRPM; below it, torque eases 10% toward newTorque
                    // unless braking, which keeps the torque set in the first loop. The local
                    // curTorque hides the field.
                    if (Mathf.Abs(col.rpm) > Mathf.Abs(wantedRPM))
                    {
                        col.motorTorque = 0;
                    }
                    else
                    {
                        var curTorque = col.motorTorque;
                        if (!brake)
                            col.motorTorque = curTorque * 0.9f + newTorque * 0.1f;
                    }
                }

                // Braking eases steering 10% toward full lock. Otherwise the lock is divided by
                // clamp(speed / scale / maxSteerAngle, 1, maxSteerAngle); e.g. 90 km/h at scale 1
                // with a 30 limit divides by 3, giving st * 10 degrees. The rear's limit of 0
                // keeps it straight.
                if (brake)
                {
                    col.steerAngle = Mathf.Lerp(col.steerAngle, st * wheel.maxSteer, 0.1f);
                }
                else
                {
                    var steerAngle = Mathf.Clamp((speed / transform.lossyScale.x) /
                                                maxSteerAngle, 1.0f, maxSteerAngle);

                    col.steerAngle = st * (wheel.maxSteer / steerAngle);
                }

            }

        // After a crash the centre of mass is reset on the next step, and position stores the
        // current position waypoint.
        if (crash)
        {
            shiftCentre = Vector3.zero;
            position = waypointsPos[currentWaypointPos].position;
        }

    }

    void OnDrawGizmos()
    {
        // Draws only in the editor while not playing, with the flag set.
        if (!showNormalGizmos || Application.isPlaying)
            return;

        Matrix4x4 m = Matrix4x4.TRS(transform.position,
                          transform.rotation,
                          transform.lossyScale);

        Gizmos.matrix = m;
        Gizmos.color = new Color(1, 0, 0, 0.5f);
        Gizmos.DrawCube(Vector3.zero, new Vector3(0.5f, 1, 2.5f));
        // The matrix already scales, so shiftCentre is divided by lossyScale.x to land where the
        // rigidbody uses it.
        Gizmos.DrawSphere(shiftCentre / transform.lossyScale.x, 0.2f);
    }

    void GetWaypoints()
    {

        // GetComponentsInChildren also returns the container itself, so the array holds one fewer
        // entry and the container is skipped. pointNo holds the waypoint count, which is used to
        // spot the last point's name.
        Transform[] potentialWaypoints = waypointContainer.GetComponentsInChildren<Transform>();
        waypoints = new Transform[potentialWaypoints.Length - 1];
        int overallIndex = 0;
        pointNo = potentialWaypoints.Length - 1;
        foreach (Transform potentialWaypoint in potentialWaypoints)
        {
            if (potentialWaypoint != waypointContainer.transform)
            {
                waypoints[overallIndex] = potentialWaypoint;
                overallIndex++;
            }
        }

    }
    void GetWaypointsPosition()
    {

        // Same collection for the position route; PointPos holds its count.
        Transform[] potentialWaypoints = waypointContainerPos.GetComponentsInChildren<Transform>();
        waypointsPos = new Transform[potentialWaypoints.Length - 1];
        int overallIndex = 0;
        PointPos = potentialWaypoints.Length - 1;
        foreach (Transform potentialWaypoint in potentialWaypoints)
        {
            if (potentialWaypoint != waypointContainerPos.transform)
            {
                waypointsPos[overallIndex] = potentialWaypoint;
                overallIndex++;
            }
        }

    }
    void NavigateTowardsWaypoint()
    {

        // The target is flattened to the bike's height and taken into local space, so x/magnitude
        // is the sine of the bearing, in -1..1; e.g. 3 m right and 4 m ahead gives 0.6.
        Vector3 vectorToWaypoint = transform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint].position.x,
                                                                     transform.position.y,
                                                                     waypoints[currentWaypoint].position.z));
        Vector3 vectorToWaypoint2 = transform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint].position.x,
                                                             transform.position.y,
                                                             waypoints[currentWaypoint].position.z));
        SteerInput = vectorToWaypoint.x / vectorToWaypoint.magnitude;
        // With level 3 the bike brakes when |SteerInput| is at least 0.5, a bearing of about 30
        // degrees; 0.6 brakes.
        level = 3;

        if (level == 1)
        {
            if (SteerInput * 100 >= 20 || SteerInput * 100 <= -20)
            {
                brake = true;
            }
            else
            {
                brake = false;
            }
        }
        else if (level == 2)
        {
            if (SteerInput * 100 >= 35 || SteerInput * 100 <= -35)
            {
                brake = true;
            }
            else
            {
                brake = false;
            }
        }
        else if (level == 3)
        {
            if (SteerInput * 100 >= 50 || SteerInput * 100 <= -50)
            {
                brake = true;
            }
            else
            {
                brake = false;
            }

        }
        // A hurdle hit forces braking and blocks power shift; otherwise shift is turned back on
        // every call.
        if (hurdelHit)
        {
            brake = true;
            shift = false;

        }
        else
        {
            shift = true;
        }

        // Within 6 m the index advances; it wraps to 0 when the current waypoint's name is "point"
        // followed by the count, so wrapping depends on names, not on the index.
        if (vectorToWaypoint2.magnitude < 6f)
        {
            if (waypoints[currentWaypoint].name.Equals("point" + pointNo))
            {
                currentWaypoint = 0;
            }

            else
            {
                currentWaypoint += 1;
            }
        }

    }

    void NavigateTowardsWaypointPos()
    {

        Vector3 vectorToWaypointPos = transform.InverseTransformPoint(new Vector3(waypointsPos[currentWaypointPos].position.x,
                                                                     transform.position.y,
                                                                     waypointsPos[currentWaypointPos].position.z));




        // Same rule with a 10 m radius; this index never affects steering and is read only when a
        // crash stores position.
        if (vectorToWaypointPos.magnitude < 10f)
        {
            if (waypointsPos[currentWaypointPos].name.Equals("point" + PointPos))
            {
                currentWaypointPos = 0;
            }

            else
            {
                currentWaypointPos += 1;
            }
        }

    }

}
