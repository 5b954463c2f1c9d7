/*
 * EnterStep fills and shows the top display and plays the drop sound; LeaveStep hides it.
 */
using UnityEngine;

// Drops the step's text, with a character when one is named, into the display at the top.
public class TextTopDisplayTC : TutorialComponent {
	
	private string text;
	private string character;
	
	public TextTopDisplayTC(TutorialStep step, string text) : this(step, text, null) {
	}
	
	public TextTopDisplayTC(TutorialStep step, string text, string character) : base(step) {
		// Done from the start, so the step waits only on its other parts.
		isDone = true;
		this.text = text;
		this.character = character;
	}
	
	public override void EnterStep() {
		GameObject display = step.tutorial.textTopDisplay;
		// Recursive activation also brings back a sprite that an earlier step without a character
		// hid.
		display.SetActiveRecursively(true);
		display.GetComponentInChildren<UILabel>().text = text;
		
		UISprite sprite = display.GetComponentInChildren<UISprite>();
		if (character != null)
			sprite.spriteName = character;
		else
			sprite.gameObject.SetActiveRecursively(false);
		
		NGUITools.PlaySound(step.tutorial.messageDropClip);
		Debug.Log("Tutorial: " + text);
	}
	
	public override void LeaveStep() {
		step.tutorial.textTopDisplay.SetActiveRecursively(false);
	}
}
