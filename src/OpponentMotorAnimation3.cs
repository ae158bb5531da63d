/*
 * Animates the rider of an opponent bike driven by OpponentMotorControll3, with the same flow as
 * the OpponentMotorControll1 version but with 120-unit hurdle rays. Each physics step a forward
 * ray and a flattened copy look for a collider named "hurdelL" and write the result to the
 * controller's hurdelHit. Hitting "SideCollider" starts a crash: the animated rider gives way to
 * the playerRoot body and a two-second timer runs. A riding clip is then picked from speed, gear,
 * grounding and steer. FinishLine triggers count laps, and the third makes the controller brake
 * and stop.
 */
using UnityEngine;

public class OpponentMotorAnimation3 : MonoBehaviour {
	
	[System.Serializable]
    public class Animations
    {
        public AnimationClip stand;
        public AnimationClip ride;
        public AnimationClip right;
        public AnimationClip left;
        public AnimationClip back;
        public AnimationClip jump;
    }
    public Transform player;
    public Transform playerRoot;
    public Transform eventPoint;
    public Animations animations;
    public float RestTime = 5f;
	
	public Transform hardcrash;
    public bool fall;
	private OpponentMotorControll3 bikeScript;
	
	public int lap = 0;
	
    void Start()
    {
        // The saved local pose is what the rider returns to after a crash.
        myPosition = player.localPosition;
        myRotation = player.localRotation;
        bikeScript = transform.GetComponent<OpponentMotorControll3>();
        playerRoot.active = false;

    }
    Vector3 myPosition;
    Quaternion myRotation;
    private float timer;
    void FixedUpdate()
    {
        // At 0.02 per step, the timer of 2 set in OnCollisionEnter takes 100 fixed steps to reach
        // 0.
        timer = Mathf.MoveTowards(timer, 0, 0.02f);
		Vector3 dir;
		// bikeScript comes from this object, while these lookups go through transform.root. Both
		// must hold an OpponentMotorControll3.
		if(transform.root.GetComponent<OpponentMotorControll3>().groundHit)
		{
			dir = eventPoint.TransformDirection(Vector3.forward);
		}
		else
		{
			dir = eventPoint.TransformDirection(0f, -0.25f, 1f);
			dir = eventPoint.TransformDirection(Vector3.forward);
		}
		// dir2 keeps only the horizontal part of dir, so a tilted bike still looks straight ahead
		// along the ground.
		Vector3 dir2 = new Vector3(dir.x, 0, dir.z);
		Debug.DrawRay(eventPoint.position,dir);
		Debug.DrawRay(eventPoint.position,dir2 * 110f);
		RaycastHit myRay;
		// Only the nearest hit within 120 units is checked. A wall or rider in front of a hurdle
		// clears hurdelHit, and the flat ray runs only if the first ray hits nothing.
		if (Physics.Raycast(eventPoint.position, dir, out myRay,120)) {
	            		if(myRay.collider.name.Equals("hurdelL"))
						{
							bikeScript.hurdelHit = true;
						}
						else
						{
							bikeScript.hurdelHit = false;
						}
	    } else if (Physics.Raycast(eventPoint.position, dir2, out myRay,120)) {
	            		if(myRay.collider.name.Equals("hurdelL"))
						{
							bikeScript.hurdelHit = true;
						}
						else
						{
							bikeScript.hurdelHit = false;
						}
	    }
		else
		{
			bikeScript.hurdelHit = false;
		}
        // Recovery waits for the timer to run out. The rider is put back in its saved pose, and
        // the bike moves one unit back in z from OpponentMotorControll3.position.
        if (timer == 0 && fall)
        {
            player.animation.enabled = true;
            playerRoot.active = false;
            player.parent = transform;
            player.localPosition = myPosition;
            player.localRotation = myRotation;
            if (fall)
            {
                fall = false;
                Vector3 pos = transform.root.GetComponent<OpponentMotorControll3>().position;
                transform.position = new Vector3(pos.x, transform.position.y, pos.z - 1);
            }
            transform.root.GetComponent<OpponentMotorControll3>().crash = false;
        }
        // A fallen rider is left to physics, with no clip changes.
        if (playerRoot.active)
            return;
        float steer = 0;
        steer = transform.root.GetComponent<OpponentMotorControll3>().SteerInput;

        // Above speed 2 with a gear other than 0, over 20 grounded leans by the sign of steer and
        // airborne plays jump. At 20 or below it plays ride. For example, speed 10 in gear 2 gives
        // ride. Gear 0 plays back, and speed 2 or below plays stand.
        if (bikeScript.speed > 2)
        {
            if (bikeScript.currentGear != 0)
            {
                if (bikeScript.speed > 20)
                {
                    if (bikeScript.groundHit)
                    {
                        if (steer > 0)
                        {
                            player.animation.CrossFade(animations.right.name, 0.5f);
                        }
                        else if (steer < 0)
                        {
                            player.animation.CrossFade(animations.left.name, 0.5f);
                        }
                        else
                        {
                            player.animation.CrossFade(animations.ride.name, 0.5f);
                        }
                    }
                    else
                    {

                        player.animation.CrossFade(animations.jump.name, 0.5f);
                    }
                }
                else
                {
                    player.animation.CrossFade(animations.ride.name, 0.5f);
                }
            }
            else if (bikeScript.speed > 0)
            {
                player.animation.CrossFade (animations.back.name, 0.5f);
            }
        }
        else
        {
            player.animation.CrossFade(animations.stand.name, 0.5f);
        }
    }
    void OnCollisionEnter(Collision col)
    {
        if (col.collider.name.Equals("SideCollider"))
        {
            // Setting crash on the controller is undone only by the recovery block above.
            transform.root.GetComponent<OpponentMotorControll3>().crash = true;
            player.animation.enabled = false;
            playerRoot.active = true;
            fall = true;
            // The force pushes the detached body 5000 units along its local z axis.
            playerRoot.rigidbody.AddRelativeForce(0f, 0f, 5000f);
            timer = 2f;

        }
    }
	void OnTriggerEnter(Collider col)
	{
		if(col.name.Contains("FinishLine"))
		{
			lap++;
			// lap counts every FinishLine entry from 0, so the bike stops on the third crossing.
			if(lap >= 3)
			{
				transform.root.GetComponent<OpponentMotorControll3>().brake = true;
				transform.root.GetComponent<OpponentMotorControll3>().stop = true;
			}
		}
	}
}
