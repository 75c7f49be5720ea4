/*
 * Drives the flying character each frame. It waits for the opening jump animation to end, then
 * turns input from the keyboard axes and device tilt into rotation. It moves the body through a
 * CharacterController and scores and speeds up while the ground below is within 30 units.
 * Collisions tagged Env or Finish set gameOver or gameWin, and OnGUI turns either into
 * UserInterface.instance's end menu. Once that menu is up, getInput stops steering and opens the
 * parachute. Camera distance is adjusted through the SmoothFollow on the main camera.
 */
using System;
using UnityEngine;

public class Player : MonoBehaviour {

	Transform me;
	CharacterController charCont;
	Vector3 moveDirection = Vector3.zero;	
	
	public int points = 0;
	float timerValue = 0;
	public float speed = 5.0f;
	public float acceleration = 0.5f;
	public float gravity = 5.0f;
	public float gravAcc = 0.15f;
	public float angleCheck = -0.4f;
	
	
	float timerDuration = 2f;
	
	float curAngle;
	bool back = false;
	bool left = false;
	bool right = false;
	
	float maxAngle = 20f;
	
	
	bool isPositionCorrect;
	
	public bool gameOver = false;
	public bool gameWin = false;
	
	bool isParaPlayed = false;
	
	public Animation an;
	SmoothFollow cam;
	
	bool windEnabled = false;
	float windTimerValue;
	
	public Vector3 accelDefaultPosition=Vector3.zero;
	
	public GUISkin guiSkin;
	
	public string scoreRu;
	public string scoreEn;
	
	string score;
	
	float cl = 0;
	
	bool canRotate = true;
	
	float windTimerDelay = 2;
	
	// Use this for initialization
	void Start () 
	{
		me = transform;
		charCont = GetComponent<CharacterController>();
		cam = Camera.mainCamera.GetComponent<SmoothFollow>();
		moveDirection = Vector3.zero;
		
		for (int i = 0; i<me.childCount; i++) {
			if(me.GetChild (i).name == "!letunsa")
			{
				an = me.GetChild (i).GetChild(0).animation;
				an.Play("jump");
			}
		}
		// Baseline tilt, shifted by 0.2 on the first axis. getInput measures tilt against it, so
		// holding the device as at start gives only that offset as input.
		accelDefaultPosition = new Vector3(-Input.acceleration.y+0.2f, -Input.acceleration.x, 0);
		if (Application.systemLanguage.Equals(SystemLanguage.Russian))
		{
			score = scoreRu;
		}
		else
		{
			score = scoreEn;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(windEnabled)
		{
			if(windTimerValue > windTimerDelay)
			{
				windTimerValue = 0;
				SoundPlayer.PlaySound("Wind");
			}
			windTimerValue += Time.deltaTime;
		}
		
		
		
		if(an.IsPlaying("para"))
		{
			isParaPlayed = true;
		}
		Debug.DrawRay (me.position, me.forward + me.up*angleCheck);
		// Nothing in this block runs until the jump animation stops. Speed and gravity still grow
		// at the end of Update meanwhile.
		if(!an.IsPlaying("jump"))
		{
			if(!isPositionCorrect)
			{
				an.transform.parent.Rotate (new Vector3(61.93203f, 189.9985f, 180));
				an.transform.parent.position = an.transform.parent.parent.position;
				isPositionCorrect = true;
				SoundPlayer.PlaySound("Yay2");
			}
			if(UserInterface.instance.isEndGameMenuActive)
			{	if(!isParaPlayed)
					an.Play ("para");
			}
			else 
			{
				if(left)
					an.Blend("left");
				else if(right)
					an.Blend("right");
				if(back)
				{
					an.Blend("back");
					// Leaning back pulls the camera out by one unit per second, up to 5. Otherwise
					// it eases back in to 2.5.
					if(cam.distance<5)
						cam.distance += Time.deltaTime;
					else
						cam.distance = 5;
				}
				else
				{
					an.Play("fly");
					if(cam.distance>2.5f)
						cam.distance -= Time.deltaTime;
					else
						cam.distance = 2.5f;
				}
			}
			
			RaycastHit hit;
			// If nothing is below, the ground counts as out of reach rather than at distance 0.
			if(!Physics.Raycast(me.position, Vector3.down, out hit))
				hit.distance = float.PositiveInfinity;
			
			
			if(!UserInterface.instance.isEndGameMenuActive && !UserInterface.instance.isGameMenuActive)
			{
				// Low flight is rewarded. At 10 units of clearance and 0.02 s per frame, points
				// gain (int)(0.1*10000*0.02)/10 = 2. With the default angleCheck, acceleration
				// rises by (0.1+0.4)*10*0.02 = 0.1.
				if(hit.distance<30)
				{
					points+= (int)((1/hit.distance)*10000*Time.deltaTime)/10;
					windEnabled = true;
					Camera.mainCamera.transform.position += Vector3.up*UnityEngine.Random.Range (-0.1f, 0.1f);
					
					if(acceleration<1)
					{
						acceleration += ((1/hit.distance)-angleCheck)*10*Time.deltaTime;
					}
					else
						acceleration = 0.9f;
				}
				else if(acceleration>-0.4f)
				{
					acceleration -= 0.3f*Time.deltaTime;
					
					windEnabled = false;
				}
				else
					acceleration = -0.41f;
			}
			// A ground distance of exactly 0 makes 1/distance infinite and drives acceleration to
			// infinity. That case is caught here and stops the character.
			if(float.IsInfinity(acceleration))
			{
				acceleration = 0;
				speed = 0;
			}
			
			Vector3 forward = getInput();
			
			if(forward.x < 0)
				back = true;
			else back = false;
			if(forward.y > 0)
				right = true;
			else right = false;
			if(forward.y < 0)
				left = true;
			else left = false;
			
			
			Debug.Log(forward);
			if(canRotate)	
			{
				// The limit is placed on the rotation quaternion's z component, ±0.6, not on an
				// angle. Input rotation is applied only inside that range, and past it z is
				// overwritten with the bound.
				if((me.rotation.z >= -0.6f))
				{
					if(me.rotation.z <= 0.6f)
					{
	
						me.Rotate(forward);
					}
					else
						me.rotation = new Quaternion(me.rotation.x, me.rotation.y, 0.6f, me.rotation.w);
				}
				else me.rotation = new Quaternion(me.rotation.x, me.rotation.y, -0.6f, me.rotation.w);
			}
			if(moveDirection != Vector3.zero)
					charCont.Move(moveDirection * speed * Time.deltaTime);
			
			
			
			// Gravity and forward travel apply only while the controller is not grounded.
			if(!charCont.isGrounded){
				charCont.Move(Vector3.down*gravity*Time.deltaTime);
				charCont.Move(me.forward * speed * Time.deltaTime);
			}
		}
		
		// Speed follows acceleration, which can be negative, while below 30. Gravity grows by
		// gravAcc per second with no cap.
		if(speed<30)
			speed += Time.deltaTime * acceleration;
		RaycastHit hit1;
		Physics.Raycast(me.position, Vector3.up, out hit1);
		
		gravity += Time.deltaTime*gravAcc;
		
	}
	
	void OnGUI()
	{
		GUI.skin = guiSkin;
		GUI.Label(new Rect(10,10,100,40), points.ToString());
		if(gameOver)
		{
			UserInterface.instance.isEndGameMenuActive = true;
		}
		if(gameWin)
		{
			UserInterface.instance.isEndGameMenuActive = true;
		}
	}
	
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if(hit.gameObject.tag == "Env")
		{
			gameOver = true;
		}
		if(hit.gameObject.tag == "Finish")
		{
			gameWin = true;
		}
	}
	/// <summary>
	/// Builds the per-frame Euler rotation passed to Rotate: x comes from the vertical axis and y
	/// from the horizontal axis, each plus twice the tilt difference from the baseline. With the
	/// end menu up, it returns zero and disables rotation. It also drops speed by one per call
	/// while above 5, shows and plays the parachute on the second child, and detaches the camera's
	/// follow target.
	/// </summary>
	Vector3 getInput()
	{
		Vector3 inputValue = Vector3.zero;
		if(!UserInterface.instance.isEndGameMenuActive)
		{
			inputValue = new Vector3(Input.GetAxis ("Vertical"), Input.GetAxis ("Horizontal"), 0);
			inputValue += (accelDefaultPosition-new Vector3(-Input.acceleration.y, -Input.acceleration.x, 0))*2;
		}
		else
		{
			
			canRotate = false;
			if(speed>5)speed--;
			for (int i = 0; i<me.childCount; i++) 
			{
				if(me.GetChild (i).name == "!letunsa")
				{
					me.GetChild (i).GetChild(1).gameObject.SetActive(true);
					me.GetChild (i).GetChild(1).animation.Play("para");
				}
				Camera.mainCamera.GetComponent<SmoothFollow>().target = null;
			}
		}
		return inputValue;
	}
}
