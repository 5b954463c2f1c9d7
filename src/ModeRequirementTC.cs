using UnityEngine;

// Done when the game is in the mode.
public class ModeRequirementTC : TutorialComponent {
	
	private BaseBehaviour.State mode;
	
	public ModeRequirementTC(TutorialStep step, BaseBehaviour.State mode) : base(step) {
		this.mode = mode;
	}
	
	public override void UpdateStep() {
		if (BaseBehaviour.state == mode)
			isDone = true;
	}
}
