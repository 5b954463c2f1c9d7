/*
 * Groups the TutorialComponent objects of one tutorial step and passes every lifecycle call and
 * game event on to each of them, in the order they were added. The public flags and hilight
 * targets are plain settings that the step itself never reads. Callers add components after
 * construction, then drive EnterStep, UpdateStep and LeaveStep, and HasCompleted reports
 * completion only when every component agrees.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialStep {
	public Tutorial tutorial;

	/// <summary>
	/// Paired with elementToHilight and directionToHilight; nothing in this class reads them, so
	/// they only take effect through code that queries the step.
	/// </summary>
	public bool restrictElementSelection = false;
	public PlacerBehaviour.Element elementToHilight;
	public int directionToHilight;

	public bool restrictTileSelection = false;
	/// <summary>
	/// Grid coordinates of the tile tied to restrictTileSelection.
	/// </summary>
	public int tileToHilightX, tileToHilightY;

	public bool disableElementSelection = false;
	public bool disableTileSelection = false;
	public bool disableModeSwitch = false;
	public bool disableCrashMessage = false;

	public bool displayCloseButton = false;

	/// <summary>
	/// Filled only through AddComponent; every forwarding method walks it front to back.
	/// </summary>
	private List<TutorialComponent> components;

	public TutorialStep(Tutorial tutorial) {
		this.tutorial = tutorial;
		components = new List<TutorialComponent>();
	}

	public void AddComponent(TutorialComponent component) {
		components.Add(component);
	}

	public void EnterStep() {
		for(int i=0; i<components.Count; i++) {
			components[i].EnterStep();
		}
	}

	public void UpdateStep() {
		for(int i=0; i<components.Count; i++) {
			components[i].UpdateStep();
		}
	}

	public void LeaveStep() {
		for(int i=0; i<components.Count; i++) {
			components[i].LeaveStep();
		}
	}

	/// <summary>
	/// Returns false at the first incomplete component; a step with no components reports
	/// completion immediately.
	/// </summary>
	public bool HasCompleted() {
		for(int i=0; i<components.Count; i++) {
			if(!components[i].HasCompleted()) {
				return false;
			}
		}
		return true;
	}

	public void OnSwitchToPuzzle() {
		for(int i=0; i<components.Count; i++) {
			components[i].OnSwitchToPuzzle();
		}
	}

	public void OnSwitchToGameplay() {
		for(int i=0; i<components.Count; i++) {
			components[i].OnSwitchToGameplay();
		}
	}

	public void ActionDone(Tutorial.Action action) {
		for(int i=0; i<components.Count; i++) {
			components[i].ActionDone(action);
		}
	}

	public void ElementSelected(PlacerBehaviour.Element element, int direction) {
		for(int i=0; i<components.Count; i++) {
			components[i].ElementSelected(element, direction);
		}
	}

	public void FanPlaced(GameObject tile) {
		for(int i=0; i<components.Count; i++) {
			components[i].FanPlaced(tile);
		}
	}

	public void TextTopDisplayLabelClicked() {
		for(int i=0; i<components.Count; i++) {
			components[i].TextTopDisplayLabelClicked();
		}
	}

	public void CameraOneFingerMoved() {
		for(int i=0; i<components.Count; i++) {
			components[i].CameraOneFingerMoved();
		}
	}

	public void CameraTwoFingersMoved() {
		for(int i=0; i<components.Count; i++) {
			components[i].CameraTwoFingersMoved();
		}
	}

	public void ShipCrashed() {
		for(int i=0; i<components.Count; i++) {
			components[i].ShipCrashed();
		}
	}

	public void PlacedFanSelected(GameObject tile) {
		for(int i=0; i<components.Count; i++) {
			components[i].PlacedFanSelected(tile);
		}
	}

	public void FanDeleted() {
		for(int i=0; i<components.Count; i++) {
			components[i].FanDeleted();
		}
	}

	public void OnDrawGizmos() {
		for(int i=0; i<components.Count; i++) {
			components[i].OnDrawGizmos();
		}
	}
}
