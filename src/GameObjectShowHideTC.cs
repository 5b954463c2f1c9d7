using UnityEngine;

// Shows an object (such as a camera gesture picture) during the step.
public class GameObjectShowHideTC : TutorialComponent {
	
	private GameObject gameObject;
	
	public GameObjectShowHideTC(TutorialStep step, GameObject gameObject) : base(step) {
		isDone = true;
		this.gameObject = gameObject;
	}
	
	public override void EnterStep() {
		gameObject.SetActiveRecursively(true);
	}
	
	public override void LeaveStep() {
		gameObject.SetActiveRecursively(false);
	}
}
