/*
 * Eases the pad-controlled camera's rotation and distance toward targets that the rotate and zoom
 * buttons step. HandleRotation and HandleZoom only move targetEulerAngles, currentDirection and
 * zoomTarget. Update follows those targets each frame while the pad is used, the keyboard is slid
 * out and no input tween runs.
 */
using UnityEngine;

public class XPlayCameraHelper : MonoBehaviour {
	// Rotation
	private Vector3 targetEulerAngles = Vector3.zero;
	public Transform cameraRotateTransform;
	public InputHandlerBehaviour inputHandler;

	private float xVel, yVel;
	/// <summary>
	/// Quarter turns of the view, wrapped into 0..3, which the pad controllers add to d-pad
	/// directions.
	/// </summary>
	public int currentDirection;

	// Zoom
	private float zoomVel, zoomTarget = 10;
	
	private void Start() {
		targetEulerAngles = new Vector3(45, 0, 0);
		currentDirection = 0;
	}
	
	private void Update() {
		if(XPlayGameInputSwitch.usePad && XPlay.GetKeyboardSlided() && !inputHandler.IsTweenActive()) {
			float newEuler = Mathf.SmoothDampAngle(cameraRotateTransform.eulerAngles.y, targetEulerAngles.y, ref yVel, 0.3f);
			float newEuler2 = Mathf.SmoothDampAngle(cameraRotateTransform.eulerAngles.x, targetEulerAngles.x, ref xVel, 0.3f);
			if(newEuler2 > 87) {
				newEuler2 = 87;
			}
			cameraRotateTransform.eulerAngles = new Vector3(newEuler2, newEuler, cameraRotateTransform.eulerAngles.z);
			
			UpdateZoom();
		}
	}
	
	private void UpdateZoom() {
		Vector3 diff = Camera.mainCamera.transform.position - cameraRotateTransform.position;
		float mod = diff.magnitude;
		
		float newMod = Mathf.SmoothDamp(mod, zoomTarget, ref zoomVel, 0.2f);
		float mag = newMod/mod;
		
		Vector3 expectedDiff = diff*mag - diff;
		
		Vector3 diff2 = Camera.mainCamera.transform.position + expectedDiff - cameraRotateTransform.position;
		
		// Moves only if the new distance lies strictly between 8 and 20; for example, a distance
		// of 10 eased to 11 gives mag 1.1 and a 1-unit outward step.
		if(diff2.magnitude > 8 && diff2.magnitude < 20 && expectedDiff.magnitude < diff.magnitude) {
			Camera.mainCamera.transform.position += expectedDiff;
		}
	}
	
	public void DirectionRotateButtonClicked(int direction) {
		HandleRotation(direction);
		Tutorial.ActionDone(Tutorial.Action.xPlayRotate);
	}
	
	public void DirectionZoomButtonClicked(int direction) {
		if(HandleZoom(direction)) {
			Tutorial.ActionDone(Tutorial.Action.xPlayZoom);
		}
	}

	private void HandleRotation(int direction) {
		float eulerX = 0, eulerY = 0;
		if(direction == 0) {
			eulerY = 12.5f;
		} else if(direction == 1) {
			eulerX = -90;
			currentDirection--;
		} else if(direction == 2) {
			eulerY = -12.5f;
		} else if(direction == 3) {
			eulerX = 90;
			currentDirection++;
		}
		
		// eulerY feeds pitch and eulerX feeds yaw. Directions 0 and 2 tilt by 12.5 degrees within
		// 40..87 (45, 57.5, 70, 82.5, then 87), while directions 1 and 3 turn by 90.
		targetEulerAngles += new Vector3(eulerY, eulerX, 0);
		if(targetEulerAngles.x > 87) {
			targetEulerAngles.x = 87;
		} else if(targetEulerAngles.x < 40) {
			targetEulerAngles.x = 40;
		}
		
		if(currentDirection > 3) {
			currentDirection = 0;
		} else if(currentDirection < 0) {
			currentDirection = 3;
		}
	}

	private bool HandleZoom(int direction) {
		if(direction == 0) {
			zoomTarget -= 5;
		} else if(direction == 2) {
			zoomTarget += 5;
		} else {
			// Left and right are not zoom directions, so the tutorial is not told about them.
			return false;
		}

		if(zoomTarget < 8) {
			zoomTarget = 8;
		}
		
		if(zoomTarget > 20) {
			zoomTarget = 20;
		}

		return true;
	}
}
