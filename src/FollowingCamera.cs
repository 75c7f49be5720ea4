/*
 * Once the target's jump animation has stopped, reorients the animated model's parent and places
 * this camera behind and above the target, a single time.
 */
using UnityEngine;

public class FollowingCamera : MonoBehaviour {
	public GameObject target;
	Transform me;
	public float distance = 2.0f;
	
	Animation an;
	bool isPositionCorrect = false;
	
	void Start () {
		me = transform;
		// Takes the Animation of the first child under any target child named "!letunsa". If
		// several children match, the last one wins.
		for (int i = 0; i<target.transform.childCount; i++) {
			if(target.transform.GetChild (i).name == "!letunsa")
			{
				an = target.transform.GetChild (i).GetChild(0).animation;
			}
		}
		
	}
	
	void LateUpdate () {
		if(an.IsPlaying ("jump"))
		{
			
		}
		else
		{
			// Runs once, on the first frame the jump animation has stopped, then isPositionCorrect keeps it
			// from repeating.
			if(!isPositionCorrect)
			{
				an.transform.parent.Rotate (new Vector3(61.93203f, 189.9985f, 180));
				an.transform.parent.position = an.transform.parent.parent.position;
				// With distance 2, the camera ends up 2 units behind the target along its forward
				// axis and 4 units above it along its up axis.
				me.position = target.transform.position - target.transform.forward*(distance) + target.transform.up*(distance)*2;
				
				isPositionCorrect = true;
			}
		}
		
	}
}
