/*
 * Each frame turns this object's local rotation to face away from the target, along their
 * local-position difference.
 */
using UnityEngine;

public class RearLookAt : MonoBehaviour {
	public Transform target;	
	// Update is called once per frame
	void Update () {
		Vector3 v3LookDirection = transform.localPosition - target.localPosition;
                
  
        Quaternion quat = Quaternion.LookRotation(v3LookDirection);
  
        transform.localRotation = quat;
	}
}
