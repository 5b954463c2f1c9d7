using UnityEngine;

public class LabelClickTest : MonoBehaviour {
	BoxCollider collider;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Runs when this object receives an OnPress message.
	/// </summary>
	void OnPress() {
		Debug.Log("Label pressed!");
	}
}
