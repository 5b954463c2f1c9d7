using UnityEngine;

public class DestroyOnUpdate : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
	}
	
	/// <summary>
	/// The object is removed at the end of the first frame this runs.
	/// </summary>
	void LateUpdate()
	{
		Destroy (gameObject);
	}
}
