using UnityEngine;

// Shows the gamepad's buttons that a tutorial step asks for: one child object a button, named as
// the Button.
public class XPlayTutorialControlHilight : MonoBehaviour {
	
	public enum Button {
		Up,
		Right,
		Down,
		Left,
		Cross,
		Circle,
		Square,
		Triangle,
		LeftShoulder,
		RightShoulder,
		Select,
		Start
	}
	
	public void Hilight (Button[] buttons) {
		gameObject.SetActiveRecursively(true);
		foreach (Transform child in transform) {
			child.gameObject.SetActiveRecursively(System.Array.Exists(buttons, b => b.ToString() == child.name));
		}
	}
	
	public void Hide () {
		gameObject.SetActiveRecursively(false);
	}
}
