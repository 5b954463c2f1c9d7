/*
 * Draws three sliders each GUI pass that edit static red, green and blue values from 0 to 1, with
 * a label showing them.
 */
using UnityEngine;

public class IndicatorColorTest : MonoBehaviour {
	public static float rValue = 0;
	public static float gValue;
	public static float bValue;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI () {
		rValue = GUI.HorizontalSlider(new Rect(0, 0, 100, 20), rValue, 0.0f, 1.0f);
		gValue = GUI.HorizontalSlider(new Rect(0, 30, 100, 20), gValue, 0.0f, 1.0f);
		bValue = GUI.HorizontalSlider(new Rect(0, 60, 100, 20), bValue, 0.0f, 1.0f);
		// Each value is shown to two decimals: 0.456 becomes 45.6, rounds to 46, then 0.46.
		GUI.Label(new Rect(110,0,110,20), "r,g,b: "+ (Mathf.Round(rValue*100)/100) + ", " + (Mathf.Round(gValue*100)/100) + ", " + (Mathf.Round(bValue*100)/100));
	}
}
