/*
 * Update compares the pad's slide state each frame with the last one seen and calls the matching
 * slide hook once per change. Then, only while the pad is slid out, it turns each key's press and
 * release into the matching hook. All hooks are empty here, so subclasses override only the ones
 * they need. Unity calls Update only while the component is enabled, which is how the input
 * switches give the pad to one controller.
 */
using UnityEngine;

// Base of the gamepad controllers: tells a subclass when the pad is slid out or in, and turns the
// pad's keys into button events. The pad's keys: the d-pad is the arrow keys, Cross, Circle,
// Square and Triangle are joystick buttons 0-3, the shoulders 4 and 5, Select 6 and Start 7.
public class XPlayBaseInputController : BaseBehaviour {
	
	protected bool currentGameSlideStatus;
	
	/// <summary>
	/// Seeded with the state at load, so no slide hook fires on the first frame for the state the
	/// pad already has.
	/// </summary>
	protected virtual void Awake () {
		currentGameSlideStatus = XPlay.GetKeyboardSlided();
	}
	
	protected override void Update () {
		base.Update();
		
		bool slided = XPlay.GetKeyboardSlided();
		// For example, the value starts false; when the pad slides out the read gives true, and
		// OnKeyboardSlideOut fires once, after which equal reads call nothing.
		if (slided != currentGameSlideStatus) {
			currentGameSlideStatus = slided;
			if (slided)
				OnKeyboardSlideOut();
			else
				OnKeyboardSlideIn();
		}
		
		// While the pad is slid in, no button hook fires, whatever keys are pressed.
		if (!slided)
			return;
		
		// Press and release are checked apart, so a key pressed and released in the same frame
		// calls both hooks, the press first.
		if (Input.GetKeyDown(KeyCode.UpArrow)) OnUpButtonDown();
		if (Input.GetKeyUp(KeyCode.UpArrow)) OnUpButtonUp();
		if (Input.GetKeyDown(KeyCode.RightArrow)) OnRightButtonDown();
		if (Input.GetKeyUp(KeyCode.RightArrow)) OnRightButtonUp();
		if (Input.GetKeyDown(KeyCode.DownArrow)) OnDownButtonDown();
		if (Input.GetKeyUp(KeyCode.DownArrow)) OnDownButtonUp();
		if (Input.GetKeyDown(KeyCode.LeftArrow)) OnLeftButtonDown();
		if (Input.GetKeyUp(KeyCode.LeftArrow)) OnLeftButtonUp();
		if (Input.GetKeyDown(KeyCode.JoystickButton0)) OnCrossButtonDown();
		if (Input.GetKeyUp(KeyCode.JoystickButton0)) OnCrossButtonUp();
		if (Input.GetKeyDown(KeyCode.JoystickButton1)) OnCicleButtonDown();
		if (Input.GetKeyUp(KeyCode.JoystickButton1)) OnCicleButtonUp();
		if (Input.GetKeyDown(KeyCode.JoystickButton2)) OnSquareButtonDown();
		if (Input.GetKeyUp(KeyCode.JoystickButton2)) OnSquareButtonUp();
		if (Input.GetKeyDown(KeyCode.JoystickButton3)) OnTriangleButtonDown();
		if (Input.GetKeyUp(KeyCode.JoystickButton3)) OnTriangleButtonUp();
		if (Input.GetKeyDown(KeyCode.JoystickButton4)) OnLeftShoulderButtonDown();
		if (Input.GetKeyUp(KeyCode.JoystickButton4)) OnLeftShoulderButtonUp();
		if (Input.GetKeyDown(KeyCode.JoystickButton5)) OnRightShoulderButtonDown();
		if (Input.GetKeyUp(KeyCode.JoystickButton5)) OnRightShoulderButtonUp();
		if (Input.GetKeyDown(KeyCode.JoystickButton6)) OnSelectButtonDown();
		if (Input.GetKeyUp(KeyCode.JoystickButton6)) OnSelectButtonUp();
		if (Input.GetKeyDown(KeyCode.JoystickButton7)) OnStartButtonDown();
		if (Input.GetKeyUp(KeyCode.JoystickButton7)) OnStartButtonUp();
	}
	
	/// <summary>
	/// Does nothing here.
	/// </summary>
	public virtual void Deactivate () {
	}
	
	protected virtual void OnKeyboardSlideOut () {}
	protected virtual void OnKeyboardSlideIn () {}
	
	protected virtual void OnUpButtonDown () {}
	protected virtual void OnUpButtonUp () {}
	protected virtual void OnRightButtonDown () {}
	protected virtual void OnRightButtonUp () {}
	protected virtual void OnDownButtonDown () {}
	protected virtual void OnDownButtonUp () {}
	protected virtual void OnLeftButtonDown () {}
	protected virtual void OnLeftButtonUp () {}
	protected virtual void OnCrossButtonDown () {}
	protected virtual void OnCrossButtonUp () {}
	protected virtual void OnCicleButtonDown () {}
	protected virtual void OnCicleButtonUp () {}
	protected virtual void OnSquareButtonDown () {}
	protected virtual void OnSquareButtonUp () {}
	protected virtual void OnTriangleButtonDown () {}
	protected virtual void OnTriangleButtonUp () {}
	protected virtual void OnLeftShoulderButtonDown () {}
	protected virtual void OnLeftShoulderButtonUp () {}
	protected virtual void OnRightShoulderButtonDown () {}
	protected virtual void OnRightShoulderButtonUp () {}
	protected virtual void OnSelectButtonDown () {}
	protected virtual void OnSelectButtonUp () {}
	protected virtual void OnStartButtonDown () {}
	protected virtual void OnStartButtonUp () {}
}
