/*
 * On entering the step, sets CameraController.keepHintsButtonDisabled and deactivates the
 * HintButton object; leaving reverses both. Because isDone is set at once, it never holds the step
 * back.
 */
using UnityEngine;

// Hides the hints button during the step.
public class HintsButtonDisableTC : TutorialComponent {
	
	private GameObject hintButton;
	
	public HintsButtonDisableTC(TutorialStep step) : base(step) {
		isDone = true;
	}
	
	public override void EnterStep() {
		CameraController.keepHintsButtonDisabled = true;
		hintButton = GameObject.Find("HintButton");
		if (hintButton != null)
			hintButton.SetActiveRecursively(false);
	}
	
	public override void LeaveStep() {
		CameraController.keepHintsButtonDisabled = false;
		if (hintButton != null)
			hintButton.SetActiveRecursively(true);
	}
}
