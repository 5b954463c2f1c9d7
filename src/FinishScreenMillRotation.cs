using UnityEngine;

public class FinishScreenMillRotation : MonoBehaviour {
	
	private Transform thisTransform;
	// Use this for initialization
	void Start ()
	{
		thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Uses scaled time, so the rotation stops when timeScale is 0.
		transform.RotateAround (Vector3.forward, 3.0f * Time.deltaTime);
	}
}
