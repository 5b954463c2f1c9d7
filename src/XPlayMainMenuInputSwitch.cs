/*
 * Each Activate call enables one of the three controllers and disables the other two; Start gives
 * the pad to the menu.
 */
using UnityEngine;

// Hands the gamepad to the main menu's controller of the screen that shows.
public class XPlayMainMenuInputSwitch : MonoBehaviour {
	
	public XPlayBaseInputController menuController;
	public XPlayBaseInputController resetController;
	public XPlayBaseInputController creditsController;
	
	void Start () {
		ActivateMenuController();
	}
	
	public void ActivateMenuController () {
		Activate(menuController);
	}
	
	public void ActivateResetController () {
		Activate(resetController);
	}
	
	public void ActivateCreditsController () {
		Activate(creditsController);
	}
	
	/// <summary>
	/// For example, ActivateCreditsController sets menu false, reset false and credits true, so
	/// only one controller runs Update and reads the pad.
	/// </summary>
	private void Activate (XPlayBaseInputController controller) {
		menuController.enabled = (controller == menuController);
		resetController.enabled = (controller == resetController);
		creditsController.enabled = (controller == creditsController);
	}
}
