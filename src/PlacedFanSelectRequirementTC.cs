using UnityEngine;

// Done when the element placed on tile (x, y) is selected; with restrictTile only that tile can be
// chosen meanwhile.
public class PlacedFanSelectRequirementTC : TutorialComponent {
	
	private int x, y;
	
	public PlacedFanSelectRequirementTC(TutorialStep step, int x, int y, bool restrictTile) : base(step) {
		this.x = x;
		this.y = y;
		step.restrictTileSelection = restrictTile;
		step.tileToHilightX = x;
		step.tileToHilightY = y;
	}
	
	public override void PlacedFanSelected(GameObject tile) {
		if (IsTileAt(tile, x, y))
			isDone = true;
	}
}
