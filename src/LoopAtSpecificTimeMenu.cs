using UnityEngine;

// The menu's background music ("BackgroundMusicMenu"): kept playing from the menu to the level map,
// looped from loopTime on after endTime; the story pauses it.
public class LoopAtSpecificTimeMenu : MonoBehaviour {
	
	public float loopTime = 0f;
	public float endTime = 60f;
	
	private static bool created = false;
	
	void Awake () {
		if (created) {
			Destroy(gameObject);
			return;
		}
		created = true;
		DontDestroyOnLoad(gameObject);
		audio.Play();
	}
	
	void Update () {
		if (audio.isPlaying && audio.time >= endTime) {
			audio.time = loopTime;
		}
	}
	
	public void PauseMusic () {
		audio.Pause();
	}
	
	public void ResumeMusic () {
		if (!audio.isPlaying)
			audio.Play();
	}
}
