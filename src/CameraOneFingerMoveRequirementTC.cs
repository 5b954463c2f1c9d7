/*
 * Marks the step done as soon as its CameraOneFingerMoved hook is called.
 */
using UnityEngine;

public class CameraOneFingerMoveRequirementTC : TutorialComponent {
	
	public CameraOneFingerMoveRequirementTC(TutorialStep step) : base(step) {
	}
	
	public override void CameraOneFingerMoved() {
		isDone = true;
	}
}
