/*
 * Done on the first step update after GridBehavior.levelDone becomes true.
 */
using UnityEngine;

public class LevelDoneRequirementTC : TutorialComponent {
	
	public LevelDoneRequirementTC(TutorialStep step) : base(step) {
	}
	
	public override void UpdateStep() {
		if (GridBehavior.levelDone)
			isDone = true;
	}
}
