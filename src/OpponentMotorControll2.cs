/*
 * Drives a computer-controlled two-wheeled vehicle through Unity wheel physics. Start builds one
 * WheelCollider child per visual wheel and applies suspension and friction settings. It then fills
 * two waypoint lists from scene containers chosen by the saved "World" preference. Each
 * FixedUpdate first lets the navigation methods set SteerInput, brake and shift, and only then
 * uses those fields for gears, boost, torque, steering and the visual wheels and axles. Update
 * supplies the km/h speed that FixedUpdate reads, and handles manual gear keys.
 */
using UnityEngine;

public class OpponentMotorControll2 : MonoBehaviour  
{
    public bool showNormalGizmos = false;
    public float suspensionDistance = 0.2f;
    public float springs = 1000f;
    public float dampers = 2f;
    public bool AutomaticWheelRadius = true;
    public float wheelRadius = 0.25f;
    public float torque = 100f;
    public float shiftTorque = 100f;
    [HideInInspector]
    public float curTorque = 100f;
    public float brakeTorque = 100f;
    public Vector3 shiftSpeed = new Vector3(0f, -0.25f, 0f);
    public Vector3 shiftCentre = new Vector3(0f, -0.25f, 0f);
    public float wheelWeight = 3;
    public float maxSteerAngle = 30f;
    public float maxTurn = 1f;
    public float shiftDownRPM = 1500;
    public float shiftUpRPM = 2500f;
    /// <summary>
    /// Indexed by currentGear: entry 0 is reverse with a negative ratio and entry 1 is first gear.
    /// The ratio multiplies both the engine RPM estimate and the applied torque.
    /// </summary>
    public float[] gears = new float[] { -10f, 9f, 6f, 4.5f, 3f, 2.5f };
    public bool automatic = true;
    
    public float idleRPM = 500f;
    public GameObject checkForActive;

    public Transform wheelFront;
    public Transform wheelBack;
    public Transform axleFront;
    public Transform axlelBack;
    public Transform bikeSteer;
    public Light[] brakeLights;
    public GameObject brakeParticle;
    public ParticleSystem shiftParticle;
    public ParticleSystem shiftParticle2;
    public GameObject waypointContainer;
    public GameObject waypointContainerPos;
    public JWheelDrive wheelDrive;

    public float stiffness = 0.1f;
    public float swyStiffness = 0.1f;

    public Texture2D shiftGUI;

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
    
    private WheelData[] wheels;
    private Vector3 steerRot;
    private float shiftDelay;
    public bool start = false;
    public bool stop = false;
    public int pointNo;
    public int pointPos;
    public Vector3 position;
    private GameObject[] Particle = new GameObject[4];
    [HideInInspector]
    public float motorRPM;
    [HideInInspector]
    public float speed;
    [HideInInspector]
    public float steer2;
    [HideInInspector]
    public bool groundHit;
    
    private float wantedRPM = 0;
    private float curRotation = 0;
    private float brackF = 0;
    [HideInInspector]
    public bool crash = false;
    /// <summary>
    /// Boost permission flag. It is cleared when powerShift has drained to 0 and set again only
    /// after powerShift refills past 20.
    /// </summary>
    private bool shifmotor;
    
    /// <summary>
    /// Engine efficiency per 250 RPM band, indexed by motorRPM / efficiencyTableStep. For example,
    /// 1800 RPM gives index 7, which is 1.0.
    /// </summary>
    private float[] efficiencyTable = new float[] {0.6f, 0.65f, 0.7f, 0.75f, 0.8f, 0.85f, 0.9f, 1f, 1f, 0.95f, 0.8f, 0.7f, 0.6f, 0.5f, 0.45f, 0.4f, 0.36f, 0.33f, 0.3f, 0.2f, 0.1f, 0.05f };
    private float efficiencyTableStep = 250f;
    /// <summary>
    /// Boost reserve from 0 to 100. It is drained while boosting and refilled otherwise, once per
    /// wheel in each physics step.
    /// </summary>
    private float powerShift = 100f;
    public bool brake = false;    
    public int level;
    public Transform[] waypoints;
    public Transform[] waypointsPos;
    public int currentWaypoint = 0;
    public int currentWaypointPos = 0;
    public float SteerInput;
    public Transform backBody;

    public bool shift = true;

    [HideInInspector]
    public int currentGear = 1;
    public bool hurdelHit;

    /// <summary>
    /// Creates a WheelCollider on a new child object placed at the visual wheel, using the body's
    /// rotation. The radius is copied from a WheelCollider briefly added to the visual wheel, which
    /// is destroyed again so the wheel model keeps no collider. Throws if wheel is missing; axle
    /// must also be set.
    /// </summary>
    WheelData SetWheelParams(Transform wheel, Transform axle, float maxSteer, bool motor, float curY)
    {
        if (!wheel)
        {
            throw new System.Exception("wheel not connected to script!");
        }
            WheelData tempData = new WheelData();

        GameObject tempObject = new GameObject("WheelCollider");
        tempObject.transform.parent = transform;
        tempObject.transform.position = wheel.position;
        tempObject.transform.eulerAngles = transform.eulerAngles;
        // The incoming curY is replaced by the axle's current height. This value later caps how
        // high the axle may be pushed.
        curY = axle.localPosition.y;

        //copy the data from the general wheel model, then remove it.
        wheel.gameObject.AddComponent<WheelCollider>();
        WheelCollider wc = ((WheelCollider)tempObject.AddComponent(typeof(WheelCollider)));
        wc.transform.localScale = wheel.transform.localScale;
        wc.radius = wheel.transform.GetComponent<WheelCollider>().radius;
        Destroy(wheel.transform.GetComponent<WheelCollider>());

        wc.motorTorque = 0f;
          

        tempData.transform = wheel;
        tempData.axle = axle;
        tempData.curY = curY;
        tempData.go = tempObject;
        tempData.col = wc;
        tempData.startPos = axle.transform.localPosition;
        tempData.maxSteer = maxSteer;
        tempData.motor = motor;

        return tempData;
    }

    void Start()
    {
        // Create wheels
        // collider and visual
        // set data
        // Create wheels (both from standard wheelcolliders)

        wheels = new WheelData[2];
        // Only x and z of this rotation are used later, as the fixed parts when the handlebar is
        // turned.
        if (bikeSteer) steerRot = bikeSteer.eulerAngles;
        // motors drive on front wheels if front or both wheels
        bool FrontMotor = wheelDrive == JWheelDrive.Front || wheelDrive == JWheelDrive.All;
        bool BackMotor = wheelDrive == JWheelDrive.Back || wheelDrive == JWheelDrive.All;

        wheels[0] = SetWheelParams(wheelFront, axleFront, maxSteerAngle, FrontMotor, axleFront.localPosition.y);
        // The rear wheel gets a max steer of 0, so every steering formula leaves it straight.
        wheels[1] = SetWheelParams(wheelBack, axlelBack, 0, BackMotor, axlelBack.localPosition.y); 


        foreach (WheelData wheelData in wheels)
        {
            WheelCollider col = wheelData.col;
            //standard wheel settings
            col.suspensionDistance = suspensionDistance;
            JointSpring springs2 = col.suspensionSpring;
            springs2.spring = springs;
            springs2.damper = dampers;
            col.suspensionSpring = springs2;

            // With automatic radius on, the radius copied from the wheel model is kept.
            if (!AutomaticWheelRadius)
            {
                col.radius = wheelRadius;
            }
            col.mass = wheelWeight;

            //wheel friction setup
            WheelFrictionCurve forwardFriction = col.forwardFriction;
            forwardFriction.asymptoteValue = 5000;
            forwardFriction.extremumSlip = 2;
            forwardFriction.asymptoteSlip = 20;
            forwardFriction.stiffness = stiffness;
            col.forwardFriction = forwardFriction;

            //wheelfriction setup
            WheelFrictionCurve sidewaysFriction = col.sidewaysFriction;
            sidewaysFriction.asymptoteValue = 7500;
            sidewaysFriction.asymptoteSlip = 2;
            sidewaysFriction.stiffness = swyStiffness;
            col.sidewaysFriction = sidewaysFriction;
        }

        // World values 1 to 3 pick containers by name. Any other value keeps the
        // inspector-assigned containers, and these must then be set for the waypoint lists to be
        // built.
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
        // Both lists must exist before the first FixedUpdate navigates, since navigation indexes
        // them directly.
        GetWaypointsPosition();
        GetWaypoints();
        
    }   


    void Update()
    {
        //calc speed
        speed = rigidbody.velocity.magnitude * 3.6f;
        if (!automatic && Input.GetKeyDown("page up"))
        {
            ShiftUp();
        }

        if (!automatic && Input.GetKeyDown("page down"))
        {
            ShiftDown();
        }
    }

    /// <summary>
    /// Ignored while the shift delay is running. An upshift blocks further shifts for 1 second and
    /// a downshift for 0.1 second, and the gear stays within 0 to gears.Length - 1.
    /// </summary>
    public void ShiftUp()
    {
        float time = Time.timeSinceLevelLoad;
        if (time < shiftDelay)
        {
            return;
        }

        if (currentGear < gears.Length - 1)
        {
            currentGear++;
            shiftDelay = time + 1f;
        }
    }

    public void ShiftDown()
    {
        float time = Time.timeSinceLevelLoad;
        if (time < shiftDelay)
        {
            return;
        }

        if (currentGear > 0)
        {
            currentGear--;
            shiftDelay = time + 0.1f;
        }
    }


    /// <summary>
    /// Per physics step: navigate, set brake lights, steering and lean, pick a gear, compute boost
    /// and braking per wheel, then apply torque and steer angles from the smoothed engine RPM.
    /// </summary>
    void FixedUpdate()
    {
        float deltaTime = Time.fixedDeltaTime;
        
        // center of mass settings to stabilize bike
        rigidbody.centerOfMass = shiftCentre;

        float steer = 0;
        float gas = 0;

        // Navigation runs only while active, not crashed, and when checkForActive is absent or
        // active. Otherwise gas and steer stay 0. Whenever it runs, gas is full, and slowing down
        // comes only from the brake flag.
        if (this.active && !crash)
        {
            if (this.checkForActive == null || this.checkForActive.active)
            {
                NavigateTowardsWaypoint();
                NavigateTowardsWaypointPos();
                steer = SteerInput;
                gas = 1f;
            }
        }

        // start or stop holds the bike still: no gas, brake on, no steering and no boost.
        if (start || stop)
        {
            gas = 0;
            brake = true;
            steer = 0;
            shift = false;
        }

        foreach (Light brakeLight in brakeLights)
        {
            // Lights ease 10% per step toward full while braking, reversing or below 1 km/h, and
            // toward off otherwise.
            if (brake || gas < 0 || speed < 1)
            {
                brakeLight.intensity = Mathf.Lerp(brakeLight.intensity, 1f, 0.1f);
            }
            else
            {
                brakeLight.intensity = Mathf.Lerp(brakeLight.intensity, 0f, 0.1f);
            }
        }

        RaycastHit hit;
        // The ray is cast along the bike's own forward. If anything other than a hurdle is within
        // 30 units, steer is pushed 0.2 further in its current direction. Zero steer is treated
        // as negative.
        if (Physics.Raycast(transform.position, transform.forward, out hit, 30))
        {
            if (!hit.collider.name.Contains("hurdel"))
            {
                if (steer > 0f)
                {
                    steer = steer + 0.2f;
                }
                else
                {
                    steer = steer - 0.2f;
                }
            }
        }

        //steering for bike
         steer2 = Mathf.LerpAngle(steer2, (steer * maxSteerAngle), Time.deltaTime * 10f);

        // steering of the visual model
        if (bikeSteer)
        {
            // Reads the front collider's steer angle from the previous step, because the new one
            // is assigned near the end of this method.
            bikeSteer.localEulerAngles = new Vector3(steerRot.x, Mathf.LerpAngle(bikeSteer.localEulerAngles.y, wheels[0].col.steerAngle,0.2f), steerRot.z);
        }
        //body roll
        Vector3 localRot = transform.eulerAngles;
        // The lean target is -steer2 * maxTurn, scaled by speed/100 capped at 1. For example,
        // steer2 15 at 50 km/h with maxTurn 1 aims at -7.5 degrees of roll.
        localRot.z = Mathf.LerpAngle(localRot.z, -steer2 * maxTurn * Mathf.Clamp(speed / 100, 0, 1), 0.1f);
        if (!crash)
        {
            transform.eulerAngles = localRot;
        }

        //automatic gear shifting
        if (automatic && currentGear == 1 && gas < 0f)
        {
            if (speed < 1f)
            {
                ShiftDown();
            }
        }
        else if (automatic && currentGear == 0 && gas > 0)
        {
            if (speed < 5f)
            {
                ShiftUp();
            }
        }
        else if (automatic && motorRPM > shiftUpRPM && gas > 0f && brake == false)
        {
            ShiftUp();
        }
        else if (automatic && motorRPM < shiftDownRPM && currentGear > 1)
        {
            ShiftDown();
        }

        //shift center of mass
        if (currentGear == 0)
        {
            // In reverse, gas is negated once speed falls below -gears[0] * 10, which is 100 km/h
            // with the default ratios.
            shiftCentre.z = -gas / 5;
            if (speed < gears[0] * -10)
            {
                gas = -gas;
            }
        }
        else
        {
            // In a forward gear the mass centre moves back by gas/gear/3. For example, full gas in
            // gear 3 gives -0.111.
            shiftCentre.z = -(gas / currentGear) / 3;
        }

        //calculating wanted RPM
        wantedRPM = 5500f * gas * 0.1f + wantedRPM * 0.9f;

        float rpm = 0;
        int motorizedWheels = 0;
        bool floorContact = false;
        int procent = 0;



        if (start || stop)
        {
            // The small negative gas sends both wheels through the braking branch below.
            gas = -0.05f;
            brake = true;
            steer = 0;

        }

        foreach (WheelData wheel in wheels)
        {
            WheelCollider col = wheel.col;
            if (wheel.motor)
            {
                // Braking in first gear fakes engine RPM from gas * idleRPM. At gas -0.05 and idle
                // 500 this gives -25, so the mass centre z is reset. With positive gas it wobbles
                // between -0.25 and 0.25.
                if (brake && currentGear == 1)
                {
                    rpm += gas * idleRPM;
                    if (rpm > 1f)
                    {
                        shiftCentre.z = (Mathf.PingPong(Time.time * (gas * 5f), 0.5f)) - 0.25f;
                    }
                    else
                    {
                        shiftCentre.z = 0f;
                    }
                }
                else
                {
                    rpm += col.rpm;
                }
                motorizedWheels++;
            }
            
            if (brake || gas < 0f)
            {
                // Negative gas brakes both wheels; brake alone affects only the rear wheel.
                if (gas < 0f || (brake && wheel == wheels[1]))
                {
                    if (brake && gas > 0f)
                    {
                        // brackF measures skid intensity: it eases toward 10 when braking under
                        // gas, and toward 5 otherwise. Values above 3 trigger skid particles.
                        brackF = Mathf.Lerp(brackF, 10f, gas*Time.deltaTime);
                    }
                    else
                    {
                        brackF = Mathf.Lerp(brackF, 5f, 0.2f * Time.deltaTime);
                    }
                    // Above 500 wheel RPM and 60 km/h the motor pushes backward and gas is zeroed
                    // for the rest of the step. Otherwise a small forward torque of 50 is applied.
                    if (col.rpm > 500f && speed > 60f)
                    {
                        gas = 0;
                        col.motorTorque = -brakeTorque;
                    }
                    else
                    {
                        col.motorTorque = 50f;
                    }
                }
            }
            else
            {
                // When coasting with no gas, the wheel holds a brake torque of 200; with gas it
                // drops to 1.
                col.brakeTorque = ((gas == 0f) ? col.brakeTorque = 200f : col.brakeTorque = 1f);
                // brackF eases toward 1 above 20 km/h, toward 3 between 1 and 20 km/h, and toward
                // 0 below that.
                brackF = speed > 1f ? ((speed > 20f) ? brackF = Mathf.Lerp(brackF, 1f, 0.01f) : brackF = Mathf.Lerp(brackF, 3f, 0.01f)) : brackF = Mathf.Lerp(brackF, 0f, 0.01f);
                curRotation = wheel.rotation;
            }

            //shift speed
            if (shift && speed > 5f && shifmotor && steer < 0.12f && steer > -0.12f)
            {
                if (powerShift == 0f)
                {
                    shifmotor = false;
                }
                // Draining at 0.4 per wheel, which is 0.8 per step with two wheels, empties a full
                // reserve in 125 steps. During that time shiftTorque replaces torque and the mass
                // centre moves to shiftSpeed.
                powerShift = Mathf.MoveTowards(powerShift, 0f, 0.4f);
                curTorque = (powerShift > 0f) ? shiftTorque : torque;
                shiftCentre.y = shiftSpeed.y;
                shiftCentre.z = shiftSpeed.z;
                shiftParticle.emissionRate = Mathf.Lerp(shiftParticle.emissionRate, powerShift > 0f ? 50 : 0, 0.4f);
                shiftParticle2.emissionRate = Mathf.Lerp(shiftParticle2.emissionRate, powerShift > 0f ? 50 : 0, 0.4f);
                
            }
            else
            {
                if (powerShift > 20f)
                {
                    shifmotor = true;
                }
                // Refills at 0.2 per step with two wheels, so permission returns after roughly 100
                // steps from empty.
                powerShift = Mathf.MoveTowards(powerShift, 100f, 0.1f);
                curTorque = torque;
                shiftCentre.y = -0.6f;
                shiftParticle.emissionRate = Mathf.Lerp(shiftParticle.emissionRate, 0, 0.4f);
                shiftParticle2.emissionRate = Mathf.Lerp(shiftParticle2.emissionRate, 0, 0.4f);
            }

            //update rotation
            wheel.rotation = Mathf.Repeat(wheel.rotation + deltaTime * col.rpm * 360.0f / 60.0f, 360f);
            wheel.transform.localRotation = Quaternion.Euler(wheel.rotation, 0, 0f);

            //rotate suspension for wheel - visual only
            Vector3 tempPosition = wheel.axle.localPosition;
            WheelHit hit1;

            if (col.GetGroundHit(out hit1))
            {

                if (brakeParticle)
                {
                    // Each wheel's particle object is created once, in the slot matching its
                    // index, and parented to the bike.
                    if (Particle[procent] == null)
                    {
                        Particle[procent] = Instantiate(brakeParticle, wheel.transform.position, Quaternion.identity) as GameObject;
                        Particle[procent].name = "WheelParticle";
                        Particle[procent].transform.parent = gameObject.transform;
                    }

                    ParticleEmitter Particles = Particle[procent].GetComponent<ParticleEmitter>();
                    // Skid particles need braking, brackF above 3, or reverse gas, plus more than
                    // 10 km/h and a forward gear. The inner test limits brake skids to the rear
                    // wheel, and leaves emission unchanged when it fails.
                    if ((brake == true || brackF > 3f || gas < 0f) && speed > 10f && currentGear > 0)
                    {
                        if (gas < 0 || (brake == true || brackF > 3f) && wheel == wheels[1])
                        {
                            Particles.emit = true;
                        }
                    }
                    else
                    {
                        Particles.emit = false;
                    }
                }

                // Lowers the axle by how far the wheel centre sits above the contact point beyond
                // its radius, scaled by the body's x scale. The result is capped at the rest
                // height curY.
                tempPosition.y -= Vector3.Dot(wheel.transform.position - hit1.point, Vector3.up / transform.lossyScale.x) - col.radius;
                tempPosition.y = Mathf.Clamp(tempPosition.y, -10f, wheel.curY); // keep him from to maybe fall over
                floorContact = floorContact || wheel.motor;
                if (!crash)
                {
                    rigidbody.angularDrag = 10;
                }
                else
                {
                    rigidbody.angularDrag = 0;
                }
                // Each wheel overwrites this flag, so after the loop it reflects the rear wheel.
                groundHit = true;

            }
            else
            {
                groundHit = false;
                rigidbody.angularDrag = 0;
                // While airborne, each wheel adds a downward push of 1000 per step, and its axle
                // hangs at its start height minus the suspension distance.
                rigidbody.AddForce(0, -1000, 0);

                if (Particle[procent] != null)
                {
                    ParticleEmitter Particles = Particle[procent].GetComponent<ParticleEmitter>();
                    Particles.emit = false;
                }
                tempPosition.y = wheel.startPos.y - suspensionDistance;
            }
            procent++;
            wheel.axle.localPosition = tempPosition;
        }
        //motor (only use if one wheel has a motor)
        if (motorizedWheels > 1)
        {
            rpm = rpm / motorizedWheels;
        }
        // Blends 5% of |wheel RPM * gear ratio| each step. For example, 300 wheel RPM in gear 2
        // (ratio 6) aims at 1800. Readings above 5500 are set to 5200.
        motorRPM = 0.95f * motorRPM + 0.05f * Mathf.Abs(rpm * gears[currentGear]);
        if (motorRPM > 5500f)
        {
            motorRPM = 5200f;
        }

        //torque dependent on engine RPM
        var index = (int)(motorRPM / efficiencyTableStep);
        if (index >= efficiencyTable.Length)
        {
            index = efficiencyTable.Length - 1;
        }
        if (index < 0)
        {
            index = 0;
        }

        // For example, curTorque 100 in gear 2 at 1800 RPM gives 100 * 6 * 1.0 = 600. In reverse
        // the ratio makes it negative.
        var newTorque = curTorque * gears[currentGear] * efficiencyTable[index];

        foreach (WheelData wheel in wheels)
        {
            WheelCollider col = wheel.col;
            if (wheel.motor)
            {
                // add torque to motor according to speed (km/h)
                if (Mathf.Abs(col.rpm) > Mathf.Abs(wantedRPM))
                {
                    // Torque is cut while the wheel spins faster than the smoothed target, in
                    // either direction.
                    col.motorTorque = 0f;
                }
                else
                {
                    
                    var prevTorque = col.motorTorque;
                    // While braking, the torque set in the braking branch stays in place.
                    if (!brake)
                    {
                        col.motorTorque = prevTorque * 0.9f + newTorque * 0.1f;
                    }
                }
            }
            //steering
            if (brake)
            {
                col.steerAngle = Mathf.Lerp(col.steerAngle, steer * wheel.maxSteer, 0.1f);
            }
            else
            {
                // The divisor grows with speed, from 1 up to maxSteerAngle. For example, 90 km/h
                // at scale 1 with max 30 gives 3, so full steer becomes 10 degrees. Below 30 km/h
                // full lock applies.
                float steerAngle = Mathf.Clamp(speed / transform.lossyScale.x / maxSteerAngle, 1f, maxSteerAngle);

                col.steerAngle = steer * (wheel.maxSteer / steerAngle);
            }
        }

        if (crash == true)
        {
            // After a crash the mass centre is zeroed, and position records the current
            // position-list waypoint.
            shiftCentre = Vector3.zero;
            position = waypointsPos[currentWaypointPos].position;
        }
    }

    void OnDrawGizmos()
    {
        // Drawn only in the editor when not playing and when enabled. The matrix places the box
        // and mass-centre sphere in the bike's own space.
        if (!showNormalGizmos || Application.isPlaying)
            return;

        Matrix4x4 atrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
        Gizmos.matrix = atrix;


        Gizmos.color = new Color(1, 0, 0, 0.5f);
        Gizmos.DrawCube(Vector3.zero, new Vector3(0.5f, 1f, 2.5f));
        Gizmos.DrawSphere(shiftCentre / transform.lossyScale.x, 0.2f);
    }

    void GetWaypoints()
    {
        // This includes the container itself and all its descendants. The container is skipped, so
        // pointNo ends up equal to the waypoint count, kept in hierarchy order.
        Transform[] componentsInChildren = this.waypointContainer.GetComponentsInChildren<Transform>();
        this.waypoints = new Transform[componentsInChildren.Length - 1];
        int num = 0;
        this.pointNo = componentsInChildren.Length - 1;

        foreach (Transform t in componentsInChildren)
        {
            if ((t != this.waypointContainer.transform))
            {
                this.waypoints[num] = t;
                num++;
            }
        }
    }

    void GetWaypointsPosition()
    {
        Transform[] componentsInChildren = this.waypointContainerPos.GetComponentsInChildren<Transform>();
        this.waypointsPos = new Transform[componentsInChildren.Length - 1];
        int num = 0;
        this.pointPos = componentsInChildren.Length - 1;

        foreach (Transform t in componentsInChildren)
        {
            if ((t != this.waypointContainerPos.transform))
            {
                this.waypointsPos[num] = t;
                num++;
            }
        }
    }

    void NavigateTowardsWaypoint()
    {
        // The target is flattened to the bike's height. SteerInput is the sine of the horizontal
        // angle to it; for example, 3 right and 4 ahead gives 0.6.
        Vector3 localPoint = base.transform.InverseTransformPoint(new Vector3(this.waypoints[this.currentWaypoint].position.x, base.transform.position.y, this.waypoints[this.currentWaypoint].position.z));
        // With level fixed at 2, brake is set whenever |SteerInput| is 0.35 or more, so 0.6
        // brakes.
        this.level = 2;
        this.SteerInput = localPoint.x / localPoint.magnitude;

        if (this.level == 1)
        {
            if ((this.SteerInput * 100f) >= 20f || (this.SteerInput * 100f) <= -20f)
            {
                this.brake = true;
            }
            else
            {
                this.brake = false;
            }
        }
        else if (this.level == 2)
        {
            if ((this.SteerInput * 100f) >= 35f || (this.SteerInput * 100f) <= -35f)
            {
                this.brake = true;
            }
            else
            {
                this.brake = false;
            }
        }
        else if (this.level == 3)
        {
            if ((this.SteerInput * 100f) >= 50f || (this.SteerInput * 100f) <= -50)
            {
                this.brake = true;
            }
            else
            {
                this.brake = false;
            }
        }
        // A hurdle hit forces braking and turns off boost until it clears.
        if (this.hurdelHit)
        {
            this.brake = true;
            this.shift = false;
        }
        else
        {
            this.shift = true;
        }

        // Within 6 units the next waypoint is chosen. The list wraps to 0 when the current one is
        // named "point" followed by the waypoint count.
        if (localPoint.magnitude < 6f)
        {
            if (this.waypoints[this.currentWaypoint].name.Equals("point" + this.pointNo))
            {
                this.currentWaypoint = 0;
            }
            else
            {
                this.currentWaypoint++;
            }
        }
    }

    void NavigateTowardsWaypointPos()
    { 
        // This list does not affect steering; it only tracks progress for the crash position. It
        // advances within 10 units and wraps by the same naming rule.
        Vector3 localPoint = transform.InverseTransformPoint(new Vector3(this.waypointsPos[this.currentWaypointPos].position.x, base.transform.position.y, this.waypointsPos[this.currentWaypointPos].position.z));
         
        if (localPoint.magnitude < 10f)
        {
            if (this.waypointsPos[this.currentWaypointPos].name.Equals("point" + this.pointPos))
            {
                this.currentWaypointPos = 0;
            }
            else
            {
                this.currentWaypointPos++;
            }
        }
    }   
}
