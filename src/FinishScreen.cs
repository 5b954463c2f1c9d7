/*
 * Drops the finish panel in when a level is done and feedback is off, then offers continue and
 * restart. Start initialises iTween on the panel, records its hidden position and hides it. Update
 * starts the drop-in tween once, guarded by showingScreen, and the tween's completion callback
 * plays the celebration particles.
 */
using UnityEngine;

public class FinishScreen : MonoBehaviour {

	public GameObject finishScreen;
	public UILabel label;

	public AudioClip messageDropClip;
	
	public ParticleSystem[] particles;
	
	public XPlayGameInputSwitch xPlaySwitch;
	
	private bool showingScreen;
	
	private Vector3 finishScreenInvisibleLocalPos;
	
	private float lastTimeSinceStartup;
	
	// Use this for initialization
	void Start ()
	{
		iTween.Init (finishScreen);
		finishScreenInvisibleLocalPos = finishScreen.transform.localPosition;
		finishScreen.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!FeedbackBehaviour.feedbackEnabled && !showingScreen && GridBehavior.levelDone)
		{
			finishScreen.SetActiveRecursively(true);
			// ignoretimescale keeps the drop animating whatever the game speed; the target is 700
			// units along -z from the parent's origin.
			iTween.MoveTo (finishScreen, iTween.Hash ("position", finishScreen.transform.parent.TransformPoint (Vector3.zero + new Vector3 (0, 0, -700f)), "time", 0.4f, "ignoretimescale", true, "easetype", "easeOutBack", "oncomplete", "OnDropDownComplete", "oncompletetarget", gameObject));
			showingScreen = true;
			NGUITools.PlaySound(messageDropClip);
			xPlaySwitch.ActivateFinishScreenController();
		}
		
		if (showingScreen)
		{
			for (int i = 0; i < particles.Length; i++)
			{
				if (particles[i].gameObject.active)
				{
				}
			}
		}
		
		lastTimeSinceStartup = Time.realtimeSinceStartup;
    }
	
	private void OnFinishContinueClick()
	{
		LoadingScreen.LoadLevel("levelmap");
	}
	
	private void OnRestartLevelClicked()
	{
		Analytics.LevelRestart();
		// Restarting goes through the scene object named LoadingScreen, reloading
		// GridBehavior.levelToLoad.
		GameObject.Find("LoadingScreen").GetComponent<LoadingScreen>().StartBigScreen(GridBehavior.levelToLoad);
	}

	//Event for when sliding down animation is complete
	private void OnDropDownComplete ()
	{
		Debug.Log ("Drop down complete");
		
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].Play();
			// Under fast-forward the particles are slowed to compensate: at timeScale 2,
			// playbackSpeed becomes 0.5.
			if(Time.timeScale > 1.0f)
				particles[i].playbackSpeed =1.0f/Time.timeScale;
		}
	}
}
