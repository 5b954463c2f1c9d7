/*
 * Shows or hides the solution object's children when ToggleSolution is called, playing an on or
 * off clip. While the solution is visible and the game is not paused, it adds to a static timer.
 * Once that timer passes one second, the static solutionIsUsed flag is set.
 */
using UnityEngine;

public class SolutionToggle : BaseBehaviour {
	
	public const float SOLUTION_MIN_VISIBLE_TIME_FOR_ANALYTICS = 1.0f;
	
	public AudioClip hintOnClip;
	public AudioClip hintOffClip;
	
	public static bool solutionIsUsed = false;
	
	private bool solutionIsVisible;
	public static float solutionVisibleTimer;
	
	protected override void Start() {
		
		base.Start();
		// Hiding everything recursively and then reactivating only this object leaves the children
		// hidden while this object, and so its Update, keeps running.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		
		// The statics are reset on each Start, so they describe only the current level.
		solutionIsUsed = false;
		solutionVisibleTimer = 0.0f;

		enabled = true;
	}
	
	protected override void Update() {
		
		base.Update();
		
		if (!CameraController.gameIsPaused && solutionIsVisible) {
			// The timer only grows across toggles, so several short views add up past the
			// one-second mark.
			solutionVisibleTimer += Time.deltaTime;
			
			if (solutionVisibleTimer > SOLUTION_MIN_VISIBLE_TIME_FOR_ANALYTICS) {
				solutionIsUsed = true;
			}
		}

	}
	
	private void Toggle(bool playSound) {
		
		// Toggling is ignored while paused.
		if (!CameraController.gameIsPaused) {
		
			solutionIsVisible = !solutionIsVisible;

			if (playSound) {
				if (solutionIsVisible) {
					NGUITools.PlaySound(hintOnClip);
				}
				else {
					NGUITools.PlaySound(hintOffClip);
				}
			}

			gameObject.SetActiveRecursively(solutionIsVisible);
			gameObject.active = true;
			
			enabled = true;
		}
	}
	
	void ToggleSolution() {
		Toggle(true);
	}
	
	public override void OnSwitchToGameplay () {
		// Leaving puzzle mode hides a visible solution without playing a sound.
		if (solutionIsVisible)
			Toggle(false);
	}
	
}
