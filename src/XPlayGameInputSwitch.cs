/*
 * Chooses which of five input controllers is enabled. Each Activate method turns exactly one on
 * and the rest off, and DeactivateGame turns all of them off. The gameplay and element-move
 * controllers are only switched to when usePad is set; otherwise the call changes nothing. The
 * undo button is hidden while the keyboard is slid out and shown again in puzzle mode.
 */
using UnityEngine;

public class XPlayGameInputSwitch : XPlayBaseInputController {
	public static bool usePad = true;
	public static bool ignoreTouchInput = false;

	public GameObject undoButton;

	public XPlayBaseInputController loadingScreenController;
	public XPlayBaseInputController pauseScreenController;
	public XPlayBaseInputController gameplayController;
	public XPlayBaseInputController elementMoveController;
	public XPlayBaseInputController finishScreenController;

	protected override void Awake() {
		// Seeds the inherited slide status with the inverse of the undo button's visibility.
		currentGameSlideStatus = !undoButton.active;
	}
	
	protected override void Start() {
		base.Start();
		// The loading screen takes precedence over gameplay; without a pad this method enables no
		// controller.
		if(LoadingScreen.loadingScreenVisible) {
			ActivateLoadingScreenController();
		} else if(usePad) {
			ActivateGameplayController();
		}

		if(!usePad) {
			// Runs even after the loading-screen branch, so pad-less play always deactivates the
			// gameplay controller at startup.
			gameplayController.Deactivate();
		}
	}
	
	protected override void OnKeyboardSlideOut() {
		// A tutorial that disabled the undo button keeps it untouched in both slide directions.
		if(!Tutorial.undoButtonDisabled) {
			undoButton.SetActiveRecursively(false);
		}
	}
	
	protected override void OnKeyboardSlideIn() {
		// The button is only shown again in puzzle mode.
		if(!Tutorial.undoButtonDisabled && state == State.Puzzle) {
			undoButton.SetActiveRecursively(true);
		}
	}
	
	public void PauseScreenActivated() {
		ActivatePauseScreenController();
	}
	
	public void GameplayActivated() {
		if(usePad) {
			ActivateGameplayController();
		}
	}
	
	public void DeactivateGame() {
		gameplayController.Deactivate();
		loadingScreenController.enabled = false;
		pauseScreenController.enabled = false;
		gameplayController.enabled = false;
		elementMoveController.enabled = false;
		finishScreenController.enabled = false;
	}

	public void ActivateLoadingScreenController() {
		loadingScreenController.enabled = true;
		pauseScreenController.enabled = false;
		gameplayController.enabled = false;
		elementMoveController.enabled = false;
		finishScreenController.enabled = false;
	}
	
	public void ActivatePauseScreenController() {
		loadingScreenController.enabled = false;
		pauseScreenController.enabled = true;
		gameplayController.enabled = false;
		elementMoveController.enabled = false;
		finishScreenController.enabled = false;
	}
	
	public void ActivateGameplayController() {
		if(usePad) {
			loadingScreenController.enabled = false;
			pauseScreenController.enabled = false;
			gameplayController.enabled = true;
			elementMoveController.enabled = false;
			finishScreenController.enabled = false;
		}
	}

	public void ActivateElementMoveController() {
		if(usePad) {
			loadingScreenController.enabled = false;
			pauseScreenController.enabled = false;
			gameplayController.enabled = false;
			elementMoveController.enabled = true;
			finishScreenController.enabled = false;
		}
	}

	public void ActivateFinishScreenController() {
		loadingScreenController.enabled = false;
		pauseScreenController.enabled = false;
		gameplayController.enabled = false;
		elementMoveController.enabled = false;
		finishScreenController.enabled = true;
	}
}
