using UnityEngine;

// Done when an element is placed on tile (x, y); only that tile can be chosen meanwhile, and with
// restrictElement only the step's element.
public class FanPlaceRequirementTC : TutorialComponent {
	
	private int x, y;
	
	public FanPlaceRequirementTC(TutorialStep step, int x, int y) : this(step, x, y, false) {
	}
	
	public FanPlaceRequirementTC(TutorialStep step, int x, int y, bool restrictElement) : base(step) {
		this.x = x;
		this.y = y;
		step.restrictTileSelection = true;
		step.tileToHilightX = x;
		step.tileToHilightY = y;
		if (restrictElement)
			step.restrictElementSelection = true;
	}
	
	public override void FanPlaced(GameObject tile) {
		if (IsTileAt(tile, x, y))
			isDone = true;
	}
}
