/*
 * Moves a camera that follows an opponent bike driven by OpponentMotorControll1. Each frame it
 * widens the field of view with speed, then places the camera by the static Switch: 0 is a
 * smoothed chase view, 2 is a steeper close view, and any other value snaps to a preset in
 * cameraSwitchView. The C key and an on-screen button both step Switch, which is static and so
 * shared by every instance. AdjustLineOfSight shortens the chase distance when geometry lies
 * behind the bike.
 */
using UnityEngine;

public class OpponentMotorCamera : MonoBehaviour
{

    public Transform target;
    public Transform player;
    public float smooth = 0.3f;
    public float distance = 5.0f;
    public float haight = 5.0f;
    public float Angle = 20f;
    public LayerMask lineOfSightMask = 0;
    public Transform[] cameraSwitchView;
    private float yVelocity = 0.0f;
    private float xVelocity = 0.0f;
    private OpponentMotorControll1 wheelScript;
    public GUISkin GUISkin;
    public static int Switch;
    public static bool hide = true;
    public GUIStyle CameraStyle = new GUIStyle();
    private float backAngle;
    public Rect CameraRect;


    void Start()
    {
        // The button sits near the top right, and its height is taken from screen width so its
        // shape stays the same.
        CameraRect = new Rect(Screen.width * 0.785f, Screen.height * 0.02f, Screen.width * 0.15f, Screen.width * 0.07f);
    }

    void Update()
    {

        OpponentMotorControll1 controlScript = target.GetComponent<OpponentMotorControll1>();
        // Field of view is 45 plus speed / 20, kept between 45 and 55: speed 100 gives 50 and
        // speed 300 gives 55.
        camera.fieldOfView = Mathf.Clamp((controlScript.speed / 20) + 45, 45, 55);

        if (Input.GetKeyDown(KeyCode.C))
        {
            Switch += 1;
            // Switch cycles from 0 to Length - 1. With four views it goes 0, 1, 2, 3 and back to
            // 0.
            if (Switch > cameraSwitchView.Length - 1)
            {
                Switch = 0;
            }
        }

        if (Switch == 0)
        {

            // Moving in gear 0 above speed 2 turns the camera 180 degrees to face the other way.
            if (controlScript.currentGear == 0 && controlScript.speed > 2)
            {
                backAngle = 180;
            }
            else
            {
                backAngle = 0;
            }

            // SmoothDampAngle keeps its speed in yVelocity between frames, so yaw eases toward the
            // target and takes the short way around 360.
            float yAngle = Mathf.SmoothDampAngle(transform.eulerAngles.y, target.eulerAngles.y + backAngle, ref yVelocity, smooth);
            float xAngle = Mathf.SmoothDampAngle(transform.eulerAngles.x, target.eulerAngles.x + Angle, ref xVelocity, smooth);
            Vector3 position = target.position;
            position += Quaternion.Euler(Angle, yAngle, 0) * new Vector3(0, 0, -distance);
            transform.eulerAngles = new Vector3(Angle, yAngle, 0);
            // The camera's backward vector sets where it sits behind the pivot, which is haight
            // above the target.
            Vector3 direction = transform.rotation * -Vector3.forward;
            float targetDistance = AdjustLineOfSight(target.position + new Vector3(0, haight, 0), direction);
            // The camera ends at the ray's hit distance or at distance. For example, distance 5
            // with a wall at 3 puts it 3 units back.
            transform.position = target.position + new Vector3(0, haight, 0) + direction * targetDistance;
        }
        else if (Switch == 2)
        {

            if (controlScript.currentGear == 0 && controlScript.speed > 2)
            {
                backAngle = 180;
            }
            else
            {
                backAngle = 0;
            }

            float yAngle = Mathf.SmoothDampAngle(transform.eulerAngles.y, target.eulerAngles.y + backAngle, ref yVelocity, smooth);
            float xAngle = Mathf.SmoothDampAngle(transform.eulerAngles.x, target.eulerAngles.x + Angle, ref xVelocity, smooth);
            Vector3 position = target.position;
            position += Quaternion.Euler(50, yAngle, 0) * new Vector3(0, 0, 5);
            // Mode 2 uses a 30-degree pitch and a pivot 3 units above the target.
            transform.eulerAngles = new Vector3(30, yAngle, 0);
            Vector3 direction = transform.rotation * -Vector3.forward;
            float targetDistance = AdjustLineOfSight(target.position + new Vector3(0, 3, 0), direction);
            transform.position = target.position + new Vector3(0, 3, 0) + direction * targetDistance;
        }
        else
        {
            // Switch 1 uses element 0. The position snaps at once while the rotation eases in: at
            // 60 fps each frame closes about a sixth of the gap.
            transform.position = cameraSwitchView[Switch - 1].position;
            transform.rotation = Quaternion.Lerp(transform.rotation, cameraSwitchView[Switch - 1].rotation, Time.deltaTime * 10);

        }

    }

    void OnGUI()
    {

        if (hide)
        {
            // The button draws only while the static hide is true.
            if (GUI.Button(CameraRect, "", CameraStyle))
            {
                Switch += 1;
                if (Switch > cameraSwitchView.Length - 1)
                {
                    Switch = 0;
                }
            }
        }
    }

    float AdjustLineOfSight(Vector3 target, Vector3 direction)
    {
        RaycastHit hit;

        // The cast runs along direction for up to distance and only against lineOfSightMask
        // layers. A mask of 0 tests no layer, so distance is returned.
        if (Physics.Raycast(target, direction, out hit, distance, lineOfSightMask.value))
            return hit.distance;
        else
            return distance;
    }
}
