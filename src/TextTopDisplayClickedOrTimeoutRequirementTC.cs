using UnityEngine;

// Done when the text at the top is clicked, or when the timeout (if any) has passed.
public class TextTopDisplayClickedOrTimeoutRequirementTC : TutorialComponent {
	
	private float timeout;
	private float timer;
	
	public TextTopDisplayClickedOrTimeoutRequirementTC(TutorialStep step) : this(step, 0f) {
	}
	
	public TextTopDisplayClickedOrTimeoutRequirementTC(TutorialStep step, float timeout) : base(step) {
		this.timeout = timeout;
	}
	
	public override void EnterStep() {
		timer = 0f;
	}
	
	public override void UpdateStep() {
		timer += Time.deltaTime;
		if (timeout > 0f && timer > timeout)
			isDone = true;
	}
	
	public override void TextTopDisplayLabelClicked() {
		isDone = true;
	}
}
