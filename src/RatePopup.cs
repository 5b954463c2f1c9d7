/*
 * Counts launches and asks the player to rate the app when one of the listed levels has just been
 * completed for the first time, unless they already rated or declined. State lives in PlayerPrefs:
 * the rate button sets rateme_rated, cancel sets rateme_never_show, and a per-level flag lets each
 * level trigger the prompt at most once. Start subscribes the listeners and OnDestroy removes
 * them.
 */
using UnityEngine;

public class RatePopup : MonoBehaviour {
	
	// Change this to your bundle identifier
	private static string APP_ID = "com.tornero.kingscanfly";
	

	
	// Use this for initialization
	void Start () {
		// Android uses a separate identifier; the field is static, so later instances keep it.
		if(Application.platform == RuntimePlatform.Android){
			APP_ID = "com.tornero.kingscanflylite";
		}
			
		// Attaches delegates to events to get a response from the user
		RateMeListener.OnRateClickedEvent 		+= OnRateClicked;
		RateMeListener.OnRemindMeClickedEvent 	+= OnRemindMeClicked;
		RateMeListener.OnCancelClickedEvent 	+= OnCancelClicked;
		
		// Computing user's usage of the app by using helper functions
			RateMe.resetState();
		int launchCount = PlayerPrefs.GetInt("rateme_launch_count", 0);
		launchCount = launchCount + 1;
		
		bool neverShow = PlayerPrefs.GetInt("rateme_never_show", 0) > 0;
		bool rated = PlayerPrefs.GetInt("rateme_rated", 0) > 0;
		
		
		PlayerPrefs.SetInt("rateme_launch_count", launchCount);
		
		bool showPopup = false;
		foreach(string level in showLevels) {
			// The level flag is set even when neverShow or rated suppresses the prompt, so that
			// level never triggers again.
			if(NewLevelMap.lastCompletedLevel == level &&PlayerPrefs.GetInt("rateme_shown_level_"+level,0)==0)
			{
				PlayerPrefs.SetInt("rateme_shown_level_"+level, 1);
				showPopup = true;
			}
		}
		
		if(showPopup && !neverShow && !rated){
			RateMe.askToRate(APP_ID, "Rate Kings Can Fly", "If you like our game, please rate it!", "Rate", "Remind Me Later", "Don't ask again");
		}
	}
	
	void OnDestroy () {
		RateMeListener.OnRateClickedEvent 		-= OnRateClicked;
		RateMeListener.OnRemindMeClickedEvent 	-= OnRemindMeClicked;
		RateMeListener.OnCancelClickedEvent 	-= OnCancelClicked;
	}
	
	void OnRateClicked()
	{
		Debug.Log("RateMePluginExample - Rate button clicked");
		PlayerPrefs.SetInt("rateme_rated", 1);
	}
	
	void OnRemindMeClicked()
	{
		Debug.Log("RateMePluginExample - RemindMe button clicked");
	}
	
	void OnCancelClicked()
	{
		Debug.Log("RateMePluginExample - Cancel button clicked");
		PlayerPrefs.SetInt("rateme_never_show", 1);
	}
	
	private string[] showLevels = {
		"level_1_7",
		"level_2_5",
		"level_3_4",
		"level_3_9_a",
		"level_3_9_b",
		"level_4_4_a",
		"level_4_4_b",
		"level_4_4_c"
	};
	
}
