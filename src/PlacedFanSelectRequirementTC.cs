using UnityEngine;

// Done when the element placed on tile (x, y) is selected; with restrictTile only that tile can be
// chosen meanwhile.
public class PlacedFanSelectRequirementTC : TutorialComponent {
	
	public PlacedFanSelectRequirementTC(TutorialStep step, int x, int y, bool restrictTile) : base(step) {
		SetStepTile(x, y, restrictTile);
	}
	
	public override void PlacedFanSelected(GameObject tile) {
		if (IsStepTile(tile))
			isDone = true;
	}
}
