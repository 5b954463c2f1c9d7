using UnityEngine;

// Hands the gamepad to the level map or to the chooser between the touch and the PLAY tutorial;
// the chooser's answer starts the tutorial level.
public class XPlayLevelMapInputSwitch : MonoBehaviour {
	
	public NewLevelMap levelMap;
	public XPlayBaseInputController levelMapController;
	public XPlayBaseInputController tutorialChooseController;
	
	private string tutorialLevel;
	
	void Start () {
		levelMapController.enabled = true;
		tutorialChooseController.enabled = false;
	}
	
	public void ActivateTutorialChooseController (string level) {
		tutorialLevel = level;
		levelMapController.enabled = false;
		tutorialChooseController.enabled = true;
	}
	
	void OnPLAYTutorialClick () {
		StartTutorial(true);
	}
	
	void OnTouchTutorialClick () {
		StartTutorial(false);
	}
	
	private void StartTutorial (bool usePLAYTutorial) {
		levelMap.xPlayTutorialChooser.SetActiveRecursively(false);
		tutorialChooseController.enabled = false;
		levelMapController.enabled = true;
		
		Tutorial.usePLAYTutorial = usePLAYTutorial;
		levelMap.StartLevel(tutorialLevel);
	}
}
