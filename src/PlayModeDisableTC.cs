using UnityEngine;

// Hides the mode panel (the fly button) during the step.
public class PlayModeDisableTC : TutorialComponent {
	
	public PlayModeDisableTC(TutorialStep step) : base(step) {
		isDone = true;
	}
	
	public override void EnterStep() {
		step.tutorial.modePanel.SetActiveRecursively(false);
	}
	
	public override void LeaveStep() {
		step.tutorial.modePanel.SetActiveRecursively(true);
		CameraController.ShowModeButtons();
	}
}
