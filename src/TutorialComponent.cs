using UnityEngine;

// One part of a tutorial step: something it shows, or something it waits for. A step is done when
// all its components are done; the step forwards the game's events to each component.
public class TutorialComponent {
	
	protected TutorialStep step;
	protected bool isDone = false;
	
	public TutorialComponent(TutorialStep step) {
		this.step = step;
	}
	
	public virtual bool HasCompleted() {
		return isDone;
	}
	
	public virtual void EnterStep() {}
	public virtual void UpdateStep() {}
	public virtual void LeaveStep() {}
	
	public virtual void OnSwitchToPuzzle() {}
	public virtual void OnSwitchToGameplay() {}
	public virtual void ActionDone(Tutorial.Action action) {}
	public virtual void ElementSelected(PlacerBehaviour.Element element, int direction) {}
	public virtual void FanPlaced(GameObject tile) {}
	public virtual void TextTopDisplayLabelClicked() {}
	public virtual void CameraOneFingerMoved() {}
	public virtual void CameraTwoFingersMoved() {}
	public virtual void ShipCrashed() {}
	public virtual void PlacedFanSelected(GameObject tile) {}
	public virtual void FanDeleted() {}
	public virtual void OnDrawGizmos() {}
	
	// The tile of the grid at the step's tile coordinates (x column, y row from the top).
	protected GameObject GetStepTile() {
		return step.tutorial.grid.GetTile(step.tileToHilightY, step.tileToHilightX);
	}
	
	// The step is about tile (x, y); with restrict only that tile can be chosen meanwhile.
	protected void SetStepTile(int x, int y, bool restrict) {
		step.restrictTileSelection = restrict;
		step.tileToHilightX = x;
		step.tileToHilightY = y;
	}
	
	protected bool IsStepTile(GameObject tile) {
		TilePropertiesBehaviour properties = tile.GetComponent<TilePropertiesBehaviour>();
		return properties.x == step.tileToHilightX && properties.y == step.tileToHilightY;
	}
	
	protected void ShowArrowAt(GameObject target) {
		step.tutorial.buttonArrow.SetActiveRecursively(true);
		step.tutorial.buttonArrow.transform.position = target.transform.position;
	}
	
	protected void HideArrow() {
		step.tutorial.buttonArrow.SetActiveRecursively(false);
	}
}
