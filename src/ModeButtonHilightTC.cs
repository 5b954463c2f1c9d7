using UnityEngine;

// Points the arrow at a button of the mode panel, after a delay if one is given.
public class ModeButtonHilightTC : TutorialComponent {
	
	private string buttonName;
	private float delay;
	private float timer;
	private bool shown;
	
	public ModeButtonHilightTC(TutorialStep step, string buttonName) : this(step, buttonName, 0f) {
	}
	
	public ModeButtonHilightTC(TutorialStep step, string buttonName, float delay) : base(step) {
		isDone = true;
		this.buttonName = buttonName;
		this.delay = delay;
	}
	
	public override void EnterStep() {
		timer = 0f;
		shown = false;
	}
	
	public override void UpdateStep() {
		timer += Time.deltaTime;
		if (!shown && timer >= delay) {
			shown = true;
			ShowArrowAt(step.tutorial.modePanel.transform.FindChild(buttonName).gameObject);
		}
	}
	
	public override void LeaveStep() {
		HideArrow();
	}
}
