/*
 * On Windows only, shows buttons that switch to fixed windowed resolutions until Hide is pressed.
 * show is static, so hiding also applies to other instances.
 */
using UnityEngine;

public class ScreenRes : MonoBehaviour {
	private static bool show = true;
	// Use this for initialization
	void Start () {
		if(Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor){
			enabled = false;
		}
	}
	
	void Update () {
		
	}
	
	void OnGUI () {
		if(show){
            if (GUI.Button(new Rect(400,0,200,50), "Hide"))
                show = false;
			if (GUI.Button(new Rect(400,50,200,50), "1136x640"))
				Screen.SetResolution(1136,640,false);
			if (GUI.Button(new Rect(400,100,200,50), "960x640"))
				Screen.SetResolution(960,640,false);
			if (GUI.Button(new Rect(400,150,200,50), "1024x768"))
				Screen.SetResolution(1024,768,false);
		}
	}
}
