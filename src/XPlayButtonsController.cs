using UnityEngine;

// Gamepad control of a screen of buttons (loading, pause and finish screens, menu, reset, credits,
// tutorial chooser): the d-pad walks through the buttons, Cross presses the chosen one and Circle
// the back button, as a tap would.
public class XPlayButtonsController : XPlayBaseInputController {
	
	public GameObject[] buttons;
	public GameObject backButton;
	
	private int selected = 0;
	
	protected override void OnUpButtonUp () { Select(selected - 1); }
	protected override void OnLeftButtonUp () { Select(selected - 1); }
	protected override void OnDownButtonUp () { Select(selected + 1); }
	protected override void OnRightButtonUp () { Select(selected + 1); }
	
	protected override void OnCrossButtonUp () {
		if (buttons.Length > 0)
			Press(buttons[selected]);
	}
	
	protected override void OnCicleButtonUp () {
		if (backButton != null)
			Press(backButton);
	}
	
	private void Select (int index) {
		if (buttons.Length == 0)
			return;
		
		selected = (index + buttons.Length) % buttons.Length;
		Debug.Log("Pad: " + buttons[selected].name + " chosen");
	}
	
	private void Press (GameObject button) {
		button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
