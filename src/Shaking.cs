using System;
using UnityEngine;

public class Shaking : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerStay(Collider other)
	{
		if(other.tag == "Env")
		{
			// Each physics step inside an "Env" trigger jolts the main camera by up to 10 units up
			// or down.
			Camera.mainCamera.transform.position += UnityEngine.Vector3.up*UnityEngine.Random.Range(-10,10);
		}
	}
}
