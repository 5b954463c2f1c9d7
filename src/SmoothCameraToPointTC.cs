/*
 * EnterStep starts the camera gliding to the step tile and LeaveStep stops it; the step never
 * waits on it.
 */
using UnityEngine;

// Glides the camera to the step's tile.
public class SmoothCameraToPointTC : TutorialComponent {
	
	public SmoothCameraToPointTC(TutorialStep step) : base(step) {
		isDone = true;
	}
	
	public override void EnterStep() {
		CameraController.ActivateSmooth(GetStepTile().transform.position);
	}
	
	public override void LeaveStep() {
		CameraController.DeactivateSmooth();
	}
}
