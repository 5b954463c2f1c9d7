/*
 * Moves the fan on the highlighted tile one neighbour per d-pad press while a fan is being moved
 * with the pad. While a shoulder button is held, the d-pad turns or zooms the camera instead.
 * Shoulder and square presses are forwarded to XPlayGameplayController, whose flags decide camera
 * mode. Triangle presses the on-screen delete button and circle drops the tile selection.
 */
using UnityEngine;

public class XPlayElementMoveController : XPlayBaseInputController {
	public PlacerBehaviour placer;
	public XPlayGameplayController gameplayController;
	public GameObject fanDeleteButton;
	
	// Mobile controls
	private void DpadButtonDown(int direction) {
		if(gameplayController.cameraRotateButtonIsDown) {
			gameplayController.cameraHelper.DirectionRotateButtonClicked(direction);
			gameplayController.cameraRotateUsed = true;
		} else if(gameplayController.cameraZoomButtonIsDown) {
			gameplayController.cameraHelper.DirectionZoomButtonClicked(direction);
			gameplayController.cameraZoomUsed = true;
		} else {
			// Turns the pressed direction by the camera's quarter turns; with currentDirection 1,
			// up (0) reads neighbour 1.
			direction = (direction + gameplayController.cameraHelper.currentDirection) % 4;
			GameObject currentTile = gameplayController.tileHilight.GetTile();
			GameObject nextTile = currentTile.GetComponent<TilePropertiesBehaviour>().GetNeighbours()[direction];
			if(nextTile != null) {
				// Relies on the highlighted tile holding a PuzzleElementBehaviour child, whose
				// element and direction are read without a check.
				PuzzleElementBehaviour currentFan = currentTile.GetComponentInChildren<PuzzleElementBehaviour>();
				if(placer.IsPlacableOnTile(nextTile, currentFan.GetElement(), currentFan.GetDirection(), currentFan)) {
					placer.MoveElement(currentTile, nextTile);
					// The highlight follows the fan, so the next press moves it again.
					gameplayController.tileHilight.SetTile(nextTile);
					Tutorial.ActionDone(Tutorial.Action.xPlayFanMoved);
				}
			}
		}
	}

	private void DpadButtonUp(int direction) {
		// Do nothing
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
		fanDeleteButton.SendMessage("OnPress", true);
	}

	protected override void OnTriangleButtonUp() {
		fanDeleteButton.SendMessage("OnPress", false);
		// Simulates a full press and click on the delete button, then relights the selected fan
		// button in the panel.
		fanDeleteButton.SendMessage("OnClick");
		gameplayController.ActivateSelectedFan();
		Tutorial.ActionDone(Tutorial.Action.xPlayFanDeleted);
	}

	protected override void OnCicleButtonDown() {
		// Do nothing
	}

	protected override void OnCicleButtonUp() {
		placer.DeselectTile();
		placer.HideMoveAndDelete();
	}

	protected override void OnCrossButtonDown() {
		// Do nothing
	}

	protected override void OnCrossButtonUp() {
		// Do nothing
	}

	protected override void OnSquareButtonDown() {
		// Do nothing
	}

	protected override void OnSquareButtonUp() {
		gameplayController.SquarePressedFromMove();
	}

	protected override void OnLeftShoulderButtonDown() {
		// Forwarded so that the camera modifier flags checked in DpadButtonDown are set on the
		// gameplay controller.
		gameplayController.LeftShoulderDown();
	}

	protected override void OnLeftShoulderButtonUp() {
		gameplayController.LeftShoulderUp();
	}

	protected override void OnRightShoulderButtonDown() {
		gameplayController.RightShoulderDown();
	}

	protected override void OnRightShoulderButtonUp() {
		gameplayController.RightShoulderUp();
	}
}
