using UnityEngine;

// Done when an element is placed on tile (x, y); only that tile can be chosen meanwhile, and with
// restrictElement only the step's element.
public class FanPlaceRequirementTC : TutorialComponent {
	
	public FanPlaceRequirementTC(TutorialStep step, int x, int y) : this(step, x, y, false) {
	}
	
	public FanPlaceRequirementTC(TutorialStep step, int x, int y, bool restrictElement) : base(step) {
		SetStepTile(x, y, true);
		if (restrictElement)
			step.restrictElementSelection = true;
	}
	
	public override void FanPlaced(GameObject tile) {
		if (IsStepTile(tile))
			isDone = true;
	}
}
