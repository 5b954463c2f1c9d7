using UnityEngine;

// The undo button: a click undoes the last action, holding it for a while clears the board.
public class UndoButton : MonoBehaviour {
	
	public const float LONG_PRESS_TIME = 1.0f;
	
	public UndoBehaviour undo;
	
	private bool pressed = false;
	private bool longPressed = false;
	private float pressTimer;
	
	void OnPress (bool isPressed) {
		pressed = isPressed;
		if (isPressed) {
			pressTimer = 0f;
			longPressed = false;
		}
	}
	
	void Update () {
		if (pressed && !longPressed) {
			pressTimer += Time.deltaTime;
			if (pressTimer > LONG_PRESS_TIME) {
				longPressed = true;
				undo.UndoLongClicked();
			}
		}
	}
	
	void OnClick () {
		if (!longPressed)
			undo.UndoClicked();
	}
}
