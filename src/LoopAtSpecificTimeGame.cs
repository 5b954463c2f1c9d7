using UnityEngine;

// The game's background music: plays from the level's start, loops its clip from loopTime on after
// endTime, and at the end of a level fades out into the level finished music.
public class LoopAtSpecificTimeGame : MonoBehaviour {
	
	public float loopTime = 0f;
	public float endTime = 60f;
	public AudioClip finishedMusic;
	public float fadeTime = 1f;
	
	private bool fading = false;
	
	void Start () {
		audio.Play();
	}
	
	void Update () {
		if (fading) {
			audio.volume -= Time.deltaTime / fadeTime;
			
			if (audio.volume <= 0f) {
				fading = false;
				audio.volume = 1f;
				audio.loop = false;
				audio.clip = finishedMusic;
				audio.Play();
			}
		}
		else if (audio.loop && audio.time >= endTime) {
			audio.time = loopTime;
		}
	}
	
	public void StartFade () {
		fading = true;
	}
}
