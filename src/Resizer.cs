/*
 * Sets the UI root's manualHeight once at start. Known iOS screen heights get fixed values,
 * Android gets a value from density and screen size class, and any other platform gets 600.
 */
using UnityEngine;

public class Resizer : MonoBehaviour {

	// Use this for initialization
	public UIRoot uiRoot;
	private int oldHeight;
	public int testScreenType = 2;
	public float testDpi = 160;
	private int defaultHeight = 480;
	private int defaultIPadHeight = 768;
	
	void Start () {
		// Looks the root up by object name, replacing any inspector value.
		uiRoot = GameObject.Find ("UI Root (2D)").GetComponent<UIRoot>();
		UpdateUIRootManualHeight();
	}
	
	private void Update () {
	}
	
	void UpdateUIRootManualHeight(){
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			UpdateIOS();
		}else if(Application.platform == RuntimePlatform.Android){
			UpdateAndroid();
		}else{
			uiRoot.manualHeight = 600;
		}
	}
	
	private void UpdateIOS(){
		
		// Screen heights not listed here leave manualHeight unchanged.
		switch(Screen.height){
			case 320:	//iphone 4
			case 640:
				uiRoot.manualHeight = defaultHeight;
				break;
			case 768:
				uiRoot.manualHeight = Screen.height;
				break;
			case 1536:	//ipad
				uiRoot.manualHeight = defaultIPadHeight;			
				break;
				
			
		}	
	}
	
	private void UpdateAndroid(){
		using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
    
			AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		  	AndroidJavaObject cfg =activity.Call<AndroidJavaObject>("getResources")
													.Call<AndroidJavaObject>("getConfiguration");
	
			const int SCREENLAYOUT_SIZE_MASK = 0x0f; // 0000 0000 0000 1111
			
			int screenLayout = cfg.Get<int>("screenLayout");
			
			// The low four bits of Android's screenLayout hold the size class (1 small, 2 normal,
			// 3 large, 4 xlarge); 0 means undefined and keeps the default of 2.
			int maskedScreenLayout = screenLayout & SCREENLAYOUT_SIZE_MASK;
			
			int screenSize = 2;
			
			if(maskedScreenLayout > 0) {
				screenSize = screenLayout & SCREENLAYOUT_SIZE_MASK;
			}

			Debug.Log("Resized screenType: "+screenSize);
			Debug.Log("Resized dpi: "+Screen.dpi);
			
			float originalDpi = 240f;
			
			// Height rescaled to 240 dpi, then divided by the size factor and clamped to 500-2500.
			// Example: 1280 px at 320 dpi, large: 960/1.5 = 640.
			float originalHeight = (int) (Screen.height * (originalDpi/Screen.dpi));
			
			float divider = 1;
			
			// Size classes above 4 keep a divider of 1.
			if(screenSize == 1) {
				divider =0.7f;
			}
			else if( screenSize == 2) {
				divider =1.0f;
			}
			else if( screenSize == 3) {
				divider =1.5f;
			}
			else if( screenSize == 4) {
				divider =1.75f;
			}
			
			uiRoot.manualHeight = (int) Mathf.Clamp((int) (originalHeight * (1f/(divider))),500,2500);
			
		}
	}
}
