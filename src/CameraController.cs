/*
 * Awake resets the shared statics for a new level and records itself as the instance that the
 * static ShowModeButtons uses. Four statics are reset: puzzle state, no smoothing, time scale 1,
 * and a pause only while the loading screen shows. Button handlers change the mode through
 * SwitchState, and only when the game is not paused, the level is not done and the tutorial allows
 * it. The OnSwitchTo overrides then reset the speed and refresh the buttons. Pause saves the time
 * scale so that resume can restore it, and restart and the level map button set it back to 1
 * first.
 */
using UnityEngine;

// The in-game controller on the camera rig: the mode panel (fly, back to building, fast forward),
// the pause screen, the crash message, and the camera's glide to a point of interest.
public class CameraController : BaseBehaviour {
	
	public const float FAST_FORWARD_SCALE = 3f;
	public const float CRASH_MESSAGE_TIME = 2f;
	public const float SMOOTH_TIME = 0.3f;
	
	public static bool gameIsPaused = false;				// true while the loading, pause or finish screen shows
	public static bool keepHintsButtonDisabled = false;
	public static Vector3 smoothToPoint;
	
	private static bool smoothActive = false;
	/// <summary>
	/// Lets the static ShowModeButtons reach this object's panel.
	/// </summary>
	private static CameraController instance;
	
	public GameObject modePanel;
	public GameObject pausePanel;
	public GameObject crashMessage;
	public XPlayGameInputSwitch xPlaySwitch;
	
	private Vector3 smoothVelocity;
	private float crashMessageTimer;
	private float timeScaleBeforePause = 1f;
	
	void Awake () {
		instance = this;
		state = State.Puzzle;
		gameIsPaused = LoadingScreen.loadingScreenVisible;
		keepHintsButtonDisabled = false;
		smoothActive = false;
		Time.timeScale = 1f;
	}
	
	protected override void Start () {
		base.Start();
		pausePanel.SetActiveRecursively(false);
		crashMessage.SetActiveRecursively(false);
		ShowModeButtons();
	}
	
	protected override void Update () {
		base.Update();
		
		if (smoothActive) {
			// Only x and z move towards the point, so the rig keeps its own height while it eases
			// in over about SMOOTH_TIME seconds.
			Vector3 target = new Vector3(smoothToPoint.x, transform.position.y, smoothToPoint.z);
			transform.position = Vector3.SmoothDamp(transform.position, target, ref smoothVelocity, SMOOTH_TIME);
		}
		
		if (crashMessageTimer > 0f) {
			// Time.deltaTime is scaled, so at FAST_FORWARD_SCALE 3 the 2 second message goes after
			// about 0.67 real seconds, and at time scale 0 it stays up.
			crashMessageTimer -= Time.deltaTime;
			if (crashMessageTimer <= 0f)
				crashMessage.SetActiveRecursively(false);
		}
	}
	
	public static void ActivateSmooth (Vector3 point) {
		smoothToPoint = point;
		smoothActive = true;
	}
	
	public static void DeactivateSmooth () {
		smoothActive = false;
	}
	
	// Scales GUI drawn for a 768 pixels high screen to the screen's height.
	public static Matrix4x4 GetGui768VerticalScaleMatrix (Camera camera) {
		// For example, a screen 1536 pixels high gives a scale of 2, so GUI laid out for 768
		// pixels doubles in both axes.
		float scale = Screen.height / 768f;
		return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scale, scale, 1f));
	}
	
	// The fly button in puzzle mode; the build and fast forward buttons while flying.
	public static void ShowModeButtons () {
		if (instance == null)
			return;
		
		Transform panel = instance.modePanel.transform;
		panel.FindChild("PlayButton").gameObject.SetActiveRecursively(state == State.Puzzle);
		panel.FindChild("PauseButton").gameObject.SetActiveRecursively(state == State.Gameplay);
		panel.FindChild("FastForwardButton").gameObject.SetActiveRecursively(state == State.Gameplay);
	}
	
	public void ShowCrashMessage () {
		crashMessage.SetActiveRecursively(true);
		crashMessageTimer = CRASH_MESSAGE_TIME;
	}
	
	private bool CanSwitchMode () {
		if (gameIsPaused || GridBehavior.levelDone)
			return false;
		
		// This check runs after the pause and level done checks, so its log line only appears when
		// those checks would allow the switch.
		if (Tutorial.IsModeSwitchDisabled()) {
			Debug.Log("Mode switch is disabled by the tutorial");
			return false;
		}
		
		return true;
	}
	
	// Fly: the ships take off.
	void OnPlayButtonClick () {
		if (state == State.Puzzle && CanSwitchMode()) {
			Debug.Log("Switching to flying mode");
			SwitchState(State.Gameplay);
		}
	}
	
	// Back to building: the flight is reset.
	void OnPauseButtonClick () {
		if (state == State.Gameplay && CanSwitchMode()) {
			Debug.Log("Switching to puzzle mode");
			SwitchState(State.Puzzle);
		}
	}
	
	void OnFastForwardClick () {
		if (state == State.Gameplay && !gameIsPaused) {
			// Toggles the speed: 3 goes back to 1, and 1 goes to 3.
			Time.timeScale = (Time.timeScale > 1f) ? 1f : FAST_FORWARD_SCALE;
			Debug.Log("Time scale " + Time.timeScale);
		}
	}
	
	void OnPauseMenuClick () {
		if (!gameIsPaused) {
			gameIsPaused = true;
			// Saved so that resume restores the speed, for example fast forward at 3.
			timeScaleBeforePause = Time.timeScale;
			Time.timeScale = 0f;
			pausePanel.SetActiveRecursively(true);
			xPlaySwitch.PauseScreenActivated();
		}
	}
	
	void OnResumeClick () {
		pausePanel.SetActiveRecursively(false);
		gameIsPaused = false;
		Time.timeScale = timeScaleBeforePause;
		xPlaySwitch.GameplayActivated();
	}
	
	void OnRestartClick () {
		pausePanel.SetActiveRecursively(false);
		Time.timeScale = 1f;
		Analytics.LevelRestart();
		GameObject.Find("LoadingScreen").GetComponent<LoadingScreen>().StartBigScreen(GridBehavior.levelToLoad);
	}
	
	void OnLevelMapClick () {
		Time.timeScale = 1f;
		LoadingScreen.LoadLevel("levelmap");
	}
	
	public override void OnSwitchToPuzzle () {
		// Leaving flight always ends fast forward.
		Time.timeScale = 1f;
		crashMessage.SetActiveRecursively(false);
		ShowModeButtons();
	}
	
	public override void OnSwitchToGameplay () {
		ShowModeButtons();
	}
}
