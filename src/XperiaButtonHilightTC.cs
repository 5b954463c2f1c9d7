using UnityEngine;

// Shows the gamepad buttons the step is about, while the gamepad is slid out.
public class XperiaButtonHilightTC : TutorialComponent {
	
	private XPlayTutorialControlHilight.Button[] buttons;
	
	public XperiaButtonHilightTC(TutorialStep step, XPlayTutorialControlHilight.Button[] buttons) : base(step) {
		isDone = true;
		this.buttons = buttons;
	}
	
	public override void EnterStep() {
		if (XPlay.GetKeyboardSlided())
			step.tutorial.xPlayControlHilight.Hilight(buttons);
	}
	
	public override void LeaveStep() {
		step.tutorial.xPlayControlHilight.Hide();
	}
}
