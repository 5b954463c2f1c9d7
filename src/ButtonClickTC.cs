/*
 * Starts as done and, on entering its step, sends OnClick to a scene object that was looked up by
 * name once, at construction.
 */
using UnityEngine;

public class ButtonClickTC : TutorialComponent {
	
	private GameObject button;
	
	public ButtonClickTC(TutorialStep step, string buttonGOName) : base(step) {
		isDone = true;
		button = GameObject.Find(buttonGOName);
	}
	
	public override void EnterStep ()
	{
		button.SendMessage("OnClick");
	}
	
	public override void UpdateStep ()
	{
	}
	
	public override void LeaveStep ()
	{
	}

}
