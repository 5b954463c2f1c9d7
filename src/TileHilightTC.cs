using UnityEngine;

// Marks the step's tile with the tile hilight: a flag (build here) or an arrow (look here), and
// glides the camera to it when asked.
public class TileHilightTC : TutorialComponent {
	
	private bool showArrow;
	private bool smoothCamera;
	
	public TileHilightTC(TutorialStep step) : this(step, false, false) {
	}
	
	public TileHilightTC(TutorialStep step, bool showArrow, bool smoothCamera) : base(step) {
		isDone = true;
		this.showArrow = showArrow;
		this.smoothCamera = smoothCamera;
	}
	
	public override void EnterStep() {
		GameObject tile = GetStepTile();
		GameObject hilight = step.tutorial.tileHilight;
		
		hilight.SetActiveRecursively(true);
		hilight.transform.position = tile.transform.position;
		hilight.GetComponent<TileHilightBehaviour>().OnPlace(showArrow);
		
		if (smoothCamera)
			CameraController.ActivateSmooth(tile.transform.position);
	}
	
	public override void LeaveStep() {
		step.tutorial.tileHilight.SetActiveRecursively(false);
		
		if (smoothCamera)
			CameraController.DeactivateSmooth();
	}
}
