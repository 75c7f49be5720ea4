using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance = 2.5f;
	
	float damping = 3.0f;
	
	void LateUpdate () {
		// Without a target the camera stays where it is.
		if(target == null)
			return;
		// Eases toward the spot FollowingCamera takes: distance behind and twice that above the target.
		Vector3 wanted = target.position - target.forward*distance + target.up*distance*2;
		transform.position += (wanted - transform.position)*damping*Time.deltaTime;
	}
}
