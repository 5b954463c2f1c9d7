/*
 * Drives the main menu: button handlers load scenes through LoadingScreen, open and close the
 * reset and credits panels while switching the XPlay controller, and edit saved progress in
 * PlayerPrefs. Level ids come from the level_map text resource split on ';', and each is saved
 * under the key "level_<id>". In debug builds an on-screen panel exposes progress and purchase
 * shortcuts.
 */
using UnityEngine;

public class MenuBehaviour : MonoBehaviour
{
	public GUISkin guiSkin;

	public XPlayMainMenuInputSwitch xPlaySwitcher;

	private string[] levelStrings;

	public GameObject resetScreen;
	public GameObject creditsScreen;
	
	private bool hadUpdate = false;
	
	private const bool TIMELOCK = false;
	private const int TIMELOCK_YEAR = 2012;
	private const int TIMELOCK_MONTH = 12;
	private const int TIMELOCK_DAY = 20;

	void Awake() {
		resetScreen.SetActiveRecursively(false);
		creditsScreen.SetActiveRecursively(false);
	}

	void Start() {
		Debug.Log("OnStart");
	    // Ends the loading overlay on every LoadingScreen instance now that the menu scene has
	    // started.
	    LoadingScreen.LevelLoaded();
		TextAsset levelMap = (TextAsset)Resources.Load("level_map");
		levelStrings = levelMap.text.Split(';');

	}

	void Update()
	{
		// Escape quits only from the second frame on, because hadUpdate is set at the end of the
		// first Update.
		if (hadUpdate && Input.GetKeyUp(KeyCode.Escape))
			Application.Quit();
		
		if (!hadUpdate)
			hadUpdate = true;
	}

	private void OnPlayButtonClick()
	{
		if (PlayerPrefs.HasKey("story_seen"))
		{
			LoadingScreen.LoadLevel("levelmap");
		}
		else
		{
			
			// The flag is written before loading, so only the first press shows the story and
			// later presses go to the level map.
			PlayerPrefs.SetInt("story_seen", 1);
			LoadingScreen.LoadLevel("story");
		}

	}

	private void OnWeblevelButtonClick()
	{
		// Does anything only in debug builds or on Windows.
		if (Debug.isDebugBuild || Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor)
		{
			LoadingScreen.LoadLevel("levelmap_old");
		}
	}

	private void OnStoryButtonClick()
	{
		LoadingScreen.LoadLevel("story");
		
	}

	private void OnResetButtonClick()
	{
		resetScreen.SetActiveRecursively(true);
		xPlaySwitcher.ActivateResetController();
	}

	private void OnResetNoClick() 
	{ 
		resetScreen.SetActiveRecursively(false);
		xPlaySwitcher.ActivateMenuController();
	}

	private void OnResetYesClick()
	{
		// Removes per-level progress and the story flag but keeps all other keys, such as the
		// combo purchase flag, unlike OnResetAllButtonClick.
		for (int i = 0; i < levelStrings.Length; i++)
		{
			PlayerPrefs.DeleteKey("level_" + levelStrings[i]);
		}
		PlayerPrefs.DeleteKey("story_seen");
		OnResetNoClick();
	}

	private void OnCreditsButtonClick()
	{
		creditsScreen.SetActiveRecursively(true);
		xPlaySwitcher.ActivateCreditsController();
	}

	public void OnCreditsHideClick()
	{
		creditsScreen.SetActiveRecursively(false);
		xPlaySwitcher.ActivateMenuController();
	}

	private void OnResetAllButtonClick()
	{
		PlayerPrefs.DeleteAll();
	}

	private void OnBuyCombo() 
	{
			PlayerPrefs.SetInt("iap_level_combo_pack", 1);
	}

	private void OnUnlockAllButtonClick()
	{
		for (int i = 0; i < levelStrings.Length; i++)
		{
			PlayerPrefs.SetInt("level_" + levelStrings[i], 1);
		}
	}

	private void OnUnlockUntilLiteButtonClick()
	{
		// Unlocks the first TIMELOCK_MONTH (12) level ids from the map.
		for (int i = 0; i < TIMELOCK_MONTH; i++)
		{
			PlayerPrefs.SetInt("level_" + levelStrings[i], 1);
		}
	}

	void OnGUI () {
		if (Debug.isDebugBuild) {			
			int i = 0;
			GUI.Label(new Rect(0,0,Screen.width,100), SystemInfo.deviceModel);
			// Buttons are stacked 60 px apart from y = 20 by incrementing i after each one.
			if (GUI.Button(new Rect(10,20+(i*60),180,50), "Reset all")) {
				OnResetAllButtonClick();
			}
			i++;

			if (GUI.Button(new Rect(10,20+(i*60),180,50), "Normal reset")) {
				OnResetYesClick();
			}
			i++;

			if (GUI.Button(new Rect(10,20+(i*60),180,50), "Buy combo")) {
				OnBuyCombo();
			}
			i++;

			if (GUI.Button(new Rect(10,20+(i*60),180,50), "Unlock levels")) {
				OnUnlockAllButtonClick();
			}
			i++;
			if (GUI.Button(new Rect(10,20+(i*60),180,50), "Unlock lite levels")) {
				OnUnlockUntilLiteButtonClick();
			}
			i++;
			if (GUI.Button(new Rect(10,20+(i*60),180,50), "Weblevels")) {
				OnWeblevelButtonClick();
			}
			i++;
		}
	}
}
