using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	public UnityEngine.GUISkin guiSkin;

	public float updateInterval = 0.5F;
    public static int ships = 0;

    public static float MIN_TIME_FOR_FEEDBACK = 0; // seconds

    private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval

	private float timeleft; // Left time for current interval

	private bool hideVictoryScreen = false;
	
	private UILabel label;
	
	private string fpsText;
		
	void Start() {
		timeleft = updateInterval;
		
		label = GetComponent<UILabel>();
	}

	void Update () {
		timeleft -= Time.deltaTime;
		// Time.deltaTime is scaled, so dividing the time scale by it gives real frames per second
		// at any game speed.
		accum += Time.timeScale / Time.deltaTime;
		frames++;

		// Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // Add FPS to display label
            float fps = accum / frames;
            fpsText = ((int)fps).ToString();

            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;

            // Use this value to grade the player in the feedback screen
            if (Time.timeSinceLevelLoad > MIN_TIME_FOR_FEEDBACK && !GridBehavior.levelDone)
            {
                FeedbackBehaviour.totalFps += (int)fps;
                FeedbackBehaviour.totalFpsCount++;

                if (fps < FeedbackBehaviour.minFps)
                {
                    FeedbackBehaviour.minFps = (int)fps;
                }

                if (fps > FeedbackBehaviour.maxFps)
                {
                    FeedbackBehaviour.maxFps = (int)fps;
                }
            }

            label.text = fpsText;
        }
	}
}
