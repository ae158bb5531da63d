/*
 * Drives a rival rider's animation and hurdle flag on each fixed step from the state of the root's
 * OpponentMotorControll2, and counts finish-line triggers. FixedUpdate first raycasts from
 * eventPoint to set hurdelHit. Then, once the crash timer has run out, it puts the rider back on
 * the bike, and last it picks a clip from speed, gear, ground contact and steering.
 * OnCollisionEnter starts the crash that FixedUpdate later undoes, and the two share fall, timer
 * and playerRoot's active flag. Start must run first, because it saves the rider's local pose that
 * recovery puts back.
 */
using UnityEngine;

/// <summary>
/// Animates a rival rider for OpponentMotorControll2, flags a hurdle ahead, handles crash and
/// recovery, and stops the bike after three finish-line entries.
/// </summary>
public class OpponentMotorAnimation2 : MonoBehaviour {
	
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
	private OpponentMotorControll2 bikeScript;
	
	public int lap = 0;
	
    void Start()
    {
        myPosition = player.localPosition;
        myRotation = player.localRotation;
        bikeScript = transform.GetComponent<OpponentMotorControll2>();
        playerRoot.active = false;

    }
    Vector3 myPosition;
    Quaternion myRotation;
    private float timer;
    void FixedUpdate()
    {
        // Lowers timer by 0.02 per call toward 0, whatever the step length, so the 2 set on a
        // crash lasts 100 fixed steps.
        timer = Mathf.MoveTowards(timer, 0, 0.02f);
		Vector3 dir;
		if(transform.root.GetComponent<OpponentMotorControll2>().groundHit)
		{
			dir = eventPoint.TransformDirection(Vector3.forward);
		}
		else
		{
			dir = eventPoint.TransformDirection(0f, -0.25f, 1f);
			dir = eventPoint.forward;
		}
		Vector3 dir2 = new Vector3(dir.x, 0, dir.z);
		Debug.DrawRay(eventPoint.position,dir * 80f);
		Debug.DrawRay(eventPoint.position,dir2 * 80f);
		RaycastHit myRay;
		// The flattened ray is cast only when the ray along dir meets nothing within 100 units. A
		// hit on any collider not named hurdelL clears the flag.
		if (Physics.Raycast(eventPoint.position, dir, out myRay,100)) {
	            		if(myRay.collider.name.Equals("hurdelL"))
						{
							bikeScript.hurdelHit = true;
						}
						else
						{
							bikeScript.hurdelHit = false;
						}
	    } else if (Physics.Raycast(eventPoint.position, dir2, out myRay,100)) {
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
        // Recovery puts the rider back on the bike in its saved pose. It places the bike at
        // OpponentMotorControll2.position, one unit back in z, keeping its height.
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
                Vector3 pos = transform.root.GetComponent<OpponentMotorControll2>().position;
                transform.position = new Vector3(pos.x, transform.position.y, pos.z - 1);
            }
            transform.root.GetComponent<OpponentMotorControll2>().crash = false;
        }
        // While the thrown rider is active, no clip is chosen.
        if (playerRoot.active)
            return;
        float steer = 0;
        steer = transform.root.GetComponent<OpponentMotorControll2>().SteerInput;

        // At speed 2 or less the rider stands, and in gear 0 above that the back clip plays. Above
        // 20 on the ground, steering picks right, left or ride, and off the ground it picks jump;
        // in gear from above 2 to 20 the rider rides. Example: speed 25, gear 3, grounded and
        // SteerInput -0.4 crossfades to left.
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
            transform.root.GetComponent<OpponentMotorControll2>().crash = true;
            player.animation.enabled = false;
            playerRoot.active = true;
            fall = true;
            // The rider is pushed 5000 along its own z, and a timer of 2 keeps it off the bike
            // until FixedUpdate recovers it.
            playerRoot.rigidbody.AddRelativeForce(0f, 0f, 5000f);
            timer = 2f;

        }
    }
	void OnTriggerEnter(Collider col)
	{
		if(col.name.Contains("FinishLine"))
		{
			lap++;
			// The third and each later entry into a trigger whose name contains FinishLine sets
			// brake and stop; this class never resets the count.
			if(lap >= 3)
			{
				transform.root.GetComponent<OpponentMotorControll2>().brake = true;
				transform.root.GetComponent<OpponentMotorControll2>().stop = true;
			}
		}
	}
}
