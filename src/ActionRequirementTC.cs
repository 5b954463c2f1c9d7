/*
 * Marks a tutorial step requirement as done once any one of its listed actions is reported through
 * ActionDone. Entering and updating the step do nothing.
 */
using UnityEngine;

public class ActionRequirementTC : TutorialComponent {
	
	private Tutorial.Action[] actions;
	private bool[] actionsDone;
	
	public ActionRequirementTC(TutorialStep step, Tutorial.Action action) : base (step) {
		actions = new Tutorial.Action[1];
		actionsDone = new bool[1];
		actions[0] = action;
	}
	
	public ActionRequirementTC(TutorialStep step, params Tutorial.Action[] actions) : base (step) {
		this.actions = actions;
		actionsDone = new bool[actions.Length];
	}
	
	public override void EnterStep ()
	{	
	}
	
	public override void UpdateStep ()
	{
	}
	
	public override void ActionDone(Tutorial.Action action) {
		// One matching entry is enough. The flag is set here and never cleared, so later reports
		// change nothing.
		for (int i = 0; i < actions.Length; i++) {
			if (actions[i] == action) {
				isDone = true;
			}
		}
	}
	
}
