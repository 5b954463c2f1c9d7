/*
 * Steers a tile highlight with the directional pad, starting on the grid's middle tile and
 * repeating moves while a button stays down. While the pad is used with the keyboard slid out, it
 * keeps the camera smoothing toward the highlight.
 */
using UnityEngine;

public class XPlayBaseTilehilightMoveController : XPlayBaseInputController {
	protected const float MOVE_REPEAT_START_AFTER = 0.2f;
	protected const float MOVE_REPEAT_TIME = 0.05f;

	public GridBehavior grid;
	public XPlayTileHilight tileHilight;

	private bool buttonIsDown = false;
	private int downButtonDirection;
	private float downButtonTimer;

	private float lastRealTime;

	protected override void Start() {
		base.Start();
		tileHilight.SetTile(grid.GetMiddleTile());
	}

	protected virtual void DpadButtonDown(int direction) {
		tileHilight.Move(direction);
		if (!buttonIsDown) {
			buttonIsDown = true;
			downButtonDirection = direction;
			downButtonTimer = 0;
		}
	}
	protected virtual void DpadButtonUp(int direction) {
		buttonIsDown = false;
	}

	protected override void Update() {
		base.Update();
		if (XPlayGameInputSwitch.usePad && XPlay.GetKeyboardSlided()) {
			CameraController.smoothToPoint = tileHilight.transform.position; 
			if (buttonIsDown) {
				// Real time keeps repeats going when Time.timeScale is zero. Once the button has
				// been held past 0.25 s, each frame moves once and removes MOVE_REPEAT_TIME from
				// the timer, so at 60 fps a move comes about every third frame.
				float deltaTime = Time.realtimeSinceStartup - lastRealTime;
				downButtonTimer += deltaTime;
				if (downButtonTimer > 0.25f) {
					tileHilight.Move(downButtonDirection);
					downButtonTimer -= MOVE_REPEAT_TIME;
				}
			}
			CameraController.smoothToPoint = tileHilight.transform.position;
		}
		lastRealTime = Time.realtimeSinceStartup;
	}
}
