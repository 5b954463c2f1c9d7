using UnityEngine;

public class FanPanel : MonoBehaviour {
	
	public GameObject[] buttons;
	
	/// <summary>
	/// Replaces any array set in the inspector. AddButton positions must be 0 to 5.
	/// </summary>
	void Awake ()
	{
		buttons = new GameObject[6];
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void AddButton (GameObject button, int position)
	{
		buttons[position] = button;
	}
}
