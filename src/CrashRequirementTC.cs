/*
 * Marks the step done as soon as its ShipCrashed hook is called.
 */
using UnityEngine;

public class CrashRequirementTC : TutorialComponent {
	
	public CrashRequirementTC(TutorialStep step) : base(step) {
	}
	
	public override void ShipCrashed() {
		isDone = true;
	}
}
