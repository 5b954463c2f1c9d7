/*
 * Drives the puzzle and flight screens from the pad. The d-pad moves the tile highlight, face
 * buttons press the on-screen build, fly, fast-forward, hint and pause buttons, and the shoulders
 * cycle the selected fan in fanPanel. Each shoulder is also a modifier: while it is held, d-pad
 * presses rotate or zoom through cameraHelper and set a used flag, and a release that saw such use
 * skips the fan cycle. Sliding the keyboard out with a pad shows the highlight, camera helper and
 * selected fan button, and sliding it in hides them.
 */
using UnityEngine;

public class XPlayGameplayController : XPlayBaseTilehilightMoveController {
	public GameObject pauseButton;
	public GameObject buildButton;
	public GameObject flyButton;
	public GameObject ffButton;
	public GameObject hintButton;

	#region Camera Controls
	
	public XPlayCameraHelper cameraHelper;
	
	/// <summary>
	/// Index into fanPanel.buttons of the selected fan; -1 means none.
	/// </summary>
	private int selectedFan = -1;
	
	#endregion
	
	#region Fan Controls
	
	public PlacerBehaviour placer;
	
	public TileSelectorBehaviour tileSelector;
	
	public bool cameraRotateButtonIsDown = false;
	public bool cameraZoomButtonIsDown = false;
	
	/// <summary>
	/// Set when a d-pad press was used as a camera command while the matching shoulder was held, so
	/// that shoulder's release does not also cycle the fan.
	/// </summary>
	public bool cameraRotateUsed = false;
	public bool cameraZoomUsed = false;
	
	public FanPanel fanPanel;
	
	#endregion
	
	protected override void Awake() {
		base.Awake();
		cameraRotateButtonIsDown = false;
		cameraZoomButtonIsDown = false;
		cameraRotateUsed = false;
		cameraZoomUsed = false;
		currentGameSlideStatus = tileHilight.gameObject.active;
	}
	
	protected override void Start() {
		base.Start();
	}
	
	protected override void Update() {
		base.Update();
	}

	public void ActivateSelectedFan(int prevFan) {
		// Under a tutorial element restriction, a switch away from the required fan is undone by
		// reselecting prevFan, and a switch onto it clicks that fan's button; otherwise only the
		// selection highlight is updated.
		if(Tutorial.HasElementSelectionRestriction()) {
			Debug.Log("Element restriction!");
			if(IsRequiredTutorialElementFan(prevFan)) {
				Debug.Log("Prevfan is the required element");
				selectedFan = prevFan;
			} else if(IsRequiredTutorialElementFan(selectedFan)) {
				Debug.Log("Selectedfan is the required element");
				fanPanel.buttons[selectedFan].GetComponent<UIButtonFanMessage>().OnClick();
			}
		}
		if(selectedFan >= 0) {
			fanPanel.buttons[selectedFan].GetComponent<UIButtonFanMessage>().Activate();
		}
	}

	private bool IsRequiredTutorialElementFan(int fan) {
		Debug.Log("IsRequiredTutorialElementFan");
		Debug.Log("fan: " + fan);
		// Any out-of-range index, -1 included, or empty slot counts as not required.
		if(fan >= 0 && fan < fanPanel.buttons.Length && fanPanel.buttons[fan] != null) {
			Debug.Log("not null and everything");
			UIButtonFanMessage button = fanPanel.buttons[fan].GetComponent<UIButtonFanMessage>();
			if(button.element == Tutorial.GetElementToHilight() 
			   && button.direction == Tutorial.GetElementDirectionToHilight()) {
				Debug.Log("Correct fan!");
				return true;
			} else {
				Debug.Log("Incorrect fan!");
				return false;
			}
		} else {
			Debug.Log("Stuff is null or something");
		}
		return false;
	}
	
	public void ActivateSelectedFan() {
		// Passing selectedFan as prevFan means a selected required fan stays selected and its
		// button is lit again.
		ActivateSelectedFan(selectedFan);
	}

	protected override void OnKeyboardSlideOut() {
		// Re-entering pad mode relights the fan button, recentres camera smoothing on the
		// highlight and shows the highlight again; OnKeyboardSlideIn undoes each of these.
		if(XPlayGameInputSwitch.usePad) {
			if(selectedFan >= 0) {
				fanPanel.buttons[selectedFan].GetComponent<UIButtonFanMessage>().Activate();
			}
			CameraController.ActivateSmooth(tileHilight.transform.position);
			cameraHelper.enabled = true;
			tileHilight.gameObject.SetActiveRecursively(true);
		}
	}
	
	protected override void OnKeyboardSlideIn() {
		if(selectedFan >= 0) {
			fanPanel.buttons[selectedFan].GetComponent<UIButtonFanMessage>().Deactivate();
		}
		CameraController.DeactivateSmooth();
		cameraHelper.enabled = false;
		tileHilight.gameObject.SetActiveRecursively(false);
	}

	public override void Deactivate() {
		OnKeyboardSlideIn();
	}
	
	#region Dpad and Buttons
	
	// Mobile controls
	protected override void DpadButtonDown(int direction) {
		if(cameraRotateButtonIsDown) {
			cameraHelper.DirectionRotateButtonClicked(direction);
			cameraRotateUsed = true;
		} else if(cameraZoomButtonIsDown) {
			cameraHelper.DirectionZoomButtonClicked(direction);
			cameraZoomUsed = true;
		} else {
			// Makes the d-pad relative to the view: with currentDirection 3, left (3) becomes
			// (3+3)%4 = 2.
			direction = (direction + cameraHelper.currentDirection) % 4;
			base.DpadButtonDown(direction);
		}
	}

	protected override void DpadButtonUp(int direction) {
		direction = (direction + cameraHelper.currentDirection) % 4;
		base.DpadButtonUp(direction);
	}

	protected override void OnUpButtonDown() {
		DpadButtonDown(0);
	}

	protected override void OnUpButtonUp() {
		DpadButtonUp(0);
	}

	protected override void OnRightButtonDown() {
		DpadButtonDown(1);
	}

	protected override void OnRightButtonUp() {
		DpadButtonUp(1);
	}

	protected override void OnDownButtonDown() {
		DpadButtonDown(2);
	}

	protected override void OnDownButtonUp() {
		DpadButtonUp(2);
	}

	protected override void OnLeftButtonDown() {
		DpadButtonDown(3);
	}

	protected override void OnLeftButtonUp() {
		DpadButtonUp(3);
	}

	protected override void OnTriangleButtonDown() {
		// Do nothing
	}

	protected override void OnTriangleButtonUp() {
		// Do nothing
	}

	protected override void OnCicleButtonDown() {
		// Do nothing
	}

	protected override void OnCicleButtonUp() {
		if(state == State.Gameplay) {
			buildButton.SendMessage("OnClick");
		}
	}

	protected override void OnCrossButtonDown() {
		// Do nothing
	}

	protected override void OnCrossButtonUp() {
		if(state == State.Puzzle) {
			if(selectedFan >= 0) {
				UIButtonFanMessage button = fanPanel.buttons[selectedFan].GetComponent<UIButtonFanMessage>();
				// The fan button is clicked only if its element can go on the highlighted tile;
				// the tile selection step below runs in either case.
				if(placer.IsPlacableOnTile(tileHilight.GetTile(), button.element, button.direction)) {
					button.OnClick();
				}
			}

			if(tileSelector.OnTileSelected(tileHilight.GetTile())) {
				ActivateSelectedFan();
			}
		} else {
			ffButton.SendMessage("OnClick");
		}
	}

	protected override void OnSquareButtonDown() {
		// Do nothing
	}

	protected override void OnSquareButtonUp() {
		if(state == State.Puzzle) {
			flyButton.SendMessage("OnClick");
		} else {
			buildButton.SendMessage("OnClick");
		}
	}

	public void SquarePressedFromMove() {
		OnSquareButtonUp();
	}
	
	public void LeftShoulderDown() {
		OnLeftShoulderButtonDown();
	}
	
	public void LeftShoulderUp() {
		OnLeftShoulderButtonUp();
	}

	protected override void OnLeftShoulderButtonDown() {
		cameraZoomButtonIsDown = true;
	}
	
	// Q
	protected override void OnLeftShoulderButtonUp() {
		if(!cameraZoomUsed && !Tutorial.IsElementSelectionDisabled()) {
			int prevFan = selectedFan;
			// Steps backwards with wraparound, skipping empty slots: with four slots, slot 3 empty
			// and selectedFan 0, the result is 2; from -1 the first step lands on the last slot.
			selectedFan--;
			if(selectedFan < 0) {
				selectedFan = fanPanel.buttons.Length-1;
			}
			while(fanPanel.buttons[selectedFan] == null) {
				selectedFan--;
				if(selectedFan < 0) {
					selectedFan = fanPanel.buttons.Length-1;
				}
			}
			if(prevFan >= 0) {
				// The old button is switched off before the new selection is lit.
				fanPanel.buttons[prevFan].GetComponent<UIButtonFanMessage>().Deactivate();
			}
			ActivateSelectedFan(prevFan);
		}
		// Both flags reset on every release, so each shoulder hold starts fresh.
		cameraZoomUsed = false;
		cameraZoomButtonIsDown = false;
	}

	public void RightShoulderDown() {
		OnRightShoulderButtonDown();
	}
	
	public void RightShoulderUp() {
		OnRightShoulderButtonUp();
	}
	
	protected override void OnRightShoulderButtonDown() {
		cameraRotateButtonIsDown = true;
	}
	
	// E
	protected override void OnRightShoulderButtonUp() {
		if(!cameraRotateUsed && !Tutorial.IsElementSelectionDisabled()) {
			int prevFan = selectedFan;
			// The same walk runs forwards: from -1 the first step gives 0, and past the last slot
			// it wraps to 0.
			selectedFan++;
			if(selectedFan > fanPanel.buttons.Length-1) {
				selectedFan = 0;
			}
			while(fanPanel.buttons[selectedFan] == null) {
				selectedFan++;
				if(selectedFan > fanPanel.buttons.Length-1) {
					selectedFan = 0;
				}
			}
			if(prevFan >= 0) {
				fanPanel.buttons[prevFan].GetComponent<UIButtonFanMessage>().Deactivate();
			}
			ActivateSelectedFan(prevFan);
		}
		cameraRotateUsed = false;
		cameraRotateButtonIsDown = false;
	}
	
	protected override void OnSelectButtonDown() {
		if(ShowHintsButton()) {
			hintButton.SendMessage("OnPress", true);
		}
	}
	
	protected override void OnSelectButtonUp() {
		if(ShowHintsButton()) {
			hintButton.SendMessage("OnPress", false);
			hintButton.SendMessage("OnClick");
		}
	}

	private bool ShowHintsButton() {
		// The hint button is pressed only in puzzle mode, when solutions may be shown and hints
		// are not kept disabled.
		return !CameraController.keepHintsButtonDisabled && GridBehavior.ShowSolution() && state == State.Puzzle;
	}

	protected override void OnStartButtonDown() {
		pauseButton.SendMessage("OnPress", true);
	}

	protected override void OnStartButtonUp() {
		pauseButton.SendMessage("OnPress", false);
		// Sends press, release and click so that the pause button behaves as if tapped.
		pauseButton.SendMessage("OnClick");
	}
	
	#endregion
}
