using UnityEngine;

// Done when the player chooses the element (for a fan, blowing in the direction) on the fan panel;
// no other element can be chosen meanwhile.
public class ElementSelectRequirementTC : TutorialComponent {
	
	private PlacerBehaviour.Element element;
	private int direction;
	
	public ElementSelectRequirementTC(TutorialStep step, PlacerBehaviour.Element element, int direction) : base(step) {
		this.element = element;
		this.direction = direction;
		step.restrictElementSelection = true;
		step.elementToHilight = element;
		step.directionToHilight = direction;
	}
	
	public override void ElementSelected(PlacerBehaviour.Element element, int direction) {
		if (element == this.element && (element != PlacerBehaviour.Element.Fan || direction == this.direction))
			isDone = true;
	}
}
