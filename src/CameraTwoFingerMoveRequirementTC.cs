/*
 * Marks the step done as soon as its CameraTwoFingersMoved hook is called.
 */
using UnityEngine;

public class CameraTwoFingerMoveRequirementTC : TutorialComponent {
	
	public CameraTwoFingerMoveRequirementTC(TutorialStep step) : base(step) {
	}
	
	public override void CameraTwoFingersMoved() {
		isDone = true;
	}
}
