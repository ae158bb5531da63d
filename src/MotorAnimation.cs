/*
 * Picks the rider's clip each physics step from MotorControl's speed, gear, ground contact and
 * steering, cross-fading over half a second. Hitting a SideCollider turns off the rider's
 * animation, activates and pushes the ragdoll, flags the crash on MotorControl and starts a
 * two-second timer. When the timer runs out, FixedUpdate puts the rider back and clears the crash.
 * While the ragdoll is active no clip is chosen. Finish-line triggers advance Common's lap count
 * and ObjectController's clock.
 */
using UnityEngine;

/// <summary>
/// Animates the player's rider for MotorControl, handles crash and recovery, and counts the
/// player's laps at the finish line.
/// </summary>
public class MotorAnimation : MonoBehaviour {
	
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
    public Animations animations;
	
    public bool fall;
	public bool stop;
	private MotorControl bikeScript;
	
    void Start()
    {
        // The rider's local pose is saved here so that recovery can restore it.
        myPosition = player.localPosition;
        myRotation = player.localRotation;
        bikeScript = transform.GetComponent<MotorControl>();
        // The ragdoll starts inactive. Its active state is what FixedUpdate checks to skip
        // choosing a clip.
        playerRoot.active = false;

    }
    Vector3 myPosition;
    Quaternion myRotation;
    private float timer;
    void FixedUpdate()
    {
        // Counts down 0.02 per fixed step, so the 2 set on a crash lasts 100 steps at Unity's
        // default 0.02 s step.
        timer = Mathf.MoveTowards(timer, 0, 0.02f);
        // Recovery puts the rider back on the bike in its saved pose. It places the bike at
        // MotorControl.position, one unit back in z, keeping its height.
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
                Vector3 pos = transform.root.GetComponent<MotorControl>().position;
                transform.position = new Vector3(pos.x, transform.position.y, pos.z - 1);
            }
            transform.root.GetComponent<MotorControl>().crash = false;
            stop = false;
        }
        if (playerRoot.active)
            return;
        float steer = 0;
        steer = transform.root.GetComponent<MotorControl>().SteerInput;

        // Speeds are MotorControl's km/h. Up to 2 the rider stands; in reverse gear he looks back.
        // In a forward gear he rides up to 20, and above 20 he leans right, leans left or rides by
        // the steer sign on the ground, or jumps in the air. For example, speed 30, gear 2,
        // grounded and steer -0.4 give left.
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
            transform.root.GetComponent<MotorControl>().crash = true;
            player.animation.enabled = false;
            playerRoot.active = true;
            fall = true;
            stop = true;
            // The force acts along the ragdoll's own forward axis.
            playerRoot.rigidbody.AddRelativeForce(0f, 0f, 5000f);
            timer = 2f;

        }
    }
	void OnTriggerEnter(Collider col)
	{
		if(col.name.Contains("FinishLine"))
		{
			// Every entry counts, the start crossing too. From the second one on a lap is complete,
			// and in beat-the-time mode each entry adds TimeLaps seconds to the clock.
			Common common = GetComponent<Common>();
			common.lap++;
			if(common.lap >= 2)
			{
				GetComponent<ObjectController>().lapComplete = true;
			}
			if(PlayerPrefs.GetInt("Knockout") == 2)
			{
				ObjectController.time += common.TimeLaps;
			}
		}
	}
}
