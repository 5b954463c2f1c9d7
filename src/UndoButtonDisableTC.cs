/*
 * EnterStep sets the static flag and hides the panel. LeaveStep clears the flag but shows the
 * panel again only in puzzle mode with the pad slid in.
 */
using UnityEngine;

// Hides the undo buttons during the step.
public class UndoButtonDisableTC : TutorialComponent {
	
	public UndoButtonDisableTC(TutorialStep step) : base(step) {
		isDone = true;
	}
	
	public override void EnterStep() {
		Tutorial.undoButtonDisabled = true;
		step.tutorial.undoPanel.SetActiveRecursively(false);
	}
	
	public override void LeaveStep() {
		Tutorial.undoButtonDisabled = false;
		if (!XPlay.GetKeyboardSlided() && BaseBehaviour.state == BaseBehaviour.State.Puzzle)
			step.tutorial.undoPanel.SetActiveRecursively(true);
	}
}
