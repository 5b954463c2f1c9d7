/*
 * Windows-only test panel, drawn while the game is paused, that switches resolution and sets the
 * UI root height to match. Desktop sizes use a fixed height of 600. The Android-like sizes reuse
 * Resizer's Android formula with a given height, size class and dpi.
 */
using UnityEngine;

public class ScreenResIngame : MonoBehaviour {
	/// <summary>
	/// Must be assigned in the inspector; nothing here looks it up.
	/// </summary>
	public UIRoot uiRoot;
	/// <summary>
	/// Static, so pressing Hide also hides the panel for other instances.
	/// </summary>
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
		if(CameraController.gameIsPaused && show){
            if (GUI.Button(new Rect(0,0,200,50), "Hide"))
                show = false;
			if (GUI.Button(new Rect(0,50,200,50), "1136x640")){
				Screen.SetResolution(1136,640,false);	
				uiRoot.manualHeight = 600;
			}
			if (GUI.Button(new Rect(0,100,200,50), "960x640")){
				Screen.SetResolution(960,640,false);	
				uiRoot.manualHeight = 600;
			}
			if (GUI.Button(new Rect(0,150,200,50), "1024x768")){
				Screen.SetResolution(1024,768,false);
				uiRoot.manualHeight = 600;
			}
			if (GUI.Button(new Rect(0,200,200,50), "1440x1080 fullscreen")){
				Screen.SetResolution(1440,1080,true);
				uiRoot.manualHeight = 600;
			}
			if (GUI.Button(new Rect(0,250,200,50), "1440x1080 window")){
				Screen.SetResolution(1440,1080,false);
				uiRoot.manualHeight = 600;
			}
			if (GUI.Button(new Rect(0,300,200,50), "800x480")){
				Screen.SetResolution(800,480,false);
				SetAndroid(480, 2, 240);
			}
			if (GUI.Button(new Rect(0,350,200,50), "1280x720")){
				Screen.SetResolution(1280,720,false);
				SetAndroid(720, 2, 320);
			}
			if (GUI.Button(new Rect(0,400,200,50), "a1280x800")){
				Screen.SetResolution(1280,800,false);
				SetAndroid(800, 3, 320);
			}
		}
	}
	
		/// <summary>
		/// Same computation as Resizer.UpdateAndroid, with the values passed in. Example: 480 at
		/// 240 dpi, size 2, stays 480 and is clamped up to 500; 720 at 320 dpi gives 540.
		/// </summary>
		private void SetAndroid(int height, int screenType, float dpi){				
			float originalDpi = 240f;
			
			float originalHeight = (int) (height * (originalDpi/dpi));
			
			float divider = 1;
			
			if(screenType == 1) {
				divider =0.7f;
			}
			else if( screenType == 2) {
				divider =1.0f;
			}
			else if( screenType == 3) {
				divider =1.5f;
			}
			else if( screenType == 4) {
				divider =1.75f;
			}
			
			uiRoot.manualHeight = (int) Mathf.Clamp((int) (originalHeight * (1f/(divider))),500,2500);
		}
}
