/*
 * On entering the step, finds the fan panel button whose element matches step.elementToHilight,
 * and for fans also step.directionToHilight. It then points the tutorial arrow at that button
 * and/or activates it, and leaving the step undoes whichever was done. Because isDone is set in
 * the constructor, this component never holds the step back.
 */
using UnityEngine;

// Points the arrow at the fan panel's button of the step's element, and/or lights that button.
public class FanButtonHilightTC : TutorialComponent {
	
	private bool showArrow;
	private bool hilightButton;
	private UIButtonFanMessage button;
	
	public FanButtonHilightTC(TutorialStep step) : this(step, true, false) {
	}
	
	public FanButtonHilightTC(TutorialStep step, bool showArrow, bool hilightButton) : base(step) {
		isDone = true;
		this.showArrow = showArrow;
		this.hilightButton = hilightButton;
	}
	
	public override void EnterStep() {
		foreach (GameObject buttonObject in step.tutorial.fanPanel.GetComponent<FanPanel>().buttons) {
			if (buttonObject == null)
				continue;
			UIButtonFanMessage fanButton = buttonObject.GetComponent<UIButtonFanMessage>();
			// If several buttons match, the last one in the panel's list wins; if none matches,
			// nothing is shown.
			if (fanButton.element == step.elementToHilight
					&& (fanButton.element != PlacerBehaviour.Element.Fan || fanButton.direction == step.directionToHilight))
				button = fanButton;
		}
		
		if (button == null)
			return;
		if (showArrow)
			ShowArrowAt(button.gameObject);
		if (hilightButton)
			button.Activate();
	}
	
	public override void LeaveStep() {
		if (showArrow)
			HideArrow();
		if (hilightButton && button != null)
			button.Deactivate();
	}
}
