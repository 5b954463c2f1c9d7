using UnityEngine;

// Points the arrow at the undo button, or at the given button.
public class UndoAndHintsButtonHilightTC : TutorialComponent {
	
	private GameObject button;
	
	public UndoAndHintsButtonHilightTC(TutorialStep step) : this(GameObject.Find("UndoButton"), step) {
	}
	
	public UndoAndHintsButtonHilightTC(GameObject button, TutorialStep step) : base(step) {
		isDone = true;
		this.button = button;
	}
	
	public override void EnterStep() {
		if (button != null)
			ShowArrowAt(button);
	}
	
	public override void LeaveStep() {
		HideArrow();
	}
}
