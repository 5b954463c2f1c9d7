/*
 * Starts as done, dims the screen with an iTween camera fade when its step is entered, and clears
 * the fade on leaving.
 */
using UnityEngine;

public class CameraFadeTC : TutorialComponent {
	
	public CameraFadeTC(TutorialStep step) : base(step) {
		isDone = true;
		iTween.CameraFadeAdd();
	}
	
	public override void EnterStep ()
	{
		iTween.CameraFadeTo(0.15f, 0.5f);
	}
	
	public override void UpdateStep ()
	{
	}
	
	public override void LeaveStep ()
	{
		iTween.CameraFadeTo(0.0f, 0.5f);
	}

}
