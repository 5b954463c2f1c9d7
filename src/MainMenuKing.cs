/*
 * Animates a menu character that drifts around its start position in an endless chain of random
 * tweens and blinks by briefly disabling its eyes sprite, sometimes twice in quick succession, and
 * also blinks when released after a press.
 */
using UnityEngine;

public class MainMenuKing : MonoBehaviour {
	public UISprite eyes;

	public float halfHorizontalMovementRange = 1.0f;

	private float blinkTimer;
	private float nextBlinkTime = 1.0f;

	private Vector3 beginPosition;

	private const float BLINK_TIME_MIN = 3.0f;
	private const float BLINK_TIME_MAX = 8.0f;
	private const float FAST_BLINK_CHANCE = 0.3f;
	private const float FAST_BLINK_TIME = 0.1f;
	private const float EYES_CLOSED_TIME = 0.03f;

	// Use this for initialization
	void Start () {
		iTween.Init(gameObject);
		beginPosition = this.transform.position;
		SetTween();
	}

	// Update is called once per frame
	void Update () {
		// The eyes stay hidden for just over EYES_CLOSED_TIME, since blinkTimer restarts at each
		// blink.
		if (!eyes.enabled)
		{
			if (blinkTimer > EYES_CLOSED_TIME)
			{
				eyes.enabled = true; // Reenable eyes
			}
		}
		else
		{
			if (blinkTimer > nextBlinkTime)
			{
				Blink();
				// A quick second blink can follow only a normal interval, so double blinks never
				// chain; the initial 1 s interval never qualifies.
				if (nextBlinkTime > BLINK_TIME_MIN && Random.value < FAST_BLINK_CHANCE)
				{
					nextBlinkTime = FAST_BLINK_TIME;
				}
				else
				{
					nextBlinkTime = Random.Range(BLINK_TIME_MIN, BLINK_TIME_MAX);
				}
			}
		}

		blinkTimer += Time.deltaTime;
	}

	void OnTweenComplete() {
		SetTween();
	}

	void Blink()
	{
		eyes.enabled = false;
		blinkTimer = 0.0f;
	}

	void OnPress(bool isPressed) {
		if (!isPressed)
		{
			Blink();
		}
	}

	void SetTween() {
		// The offset spans ±halfHorizontalMovementRange on x and a tenth of that on z.
		Vector3 offset = new Vector3(Random.Range(-halfHorizontalMovementRange, halfHorizontalMovementRange), 0.0f, Random.Range(-halfHorizontalMovementRange*0.1f, halfHorizontalMovementRange*0.1f));
		float moveTime = (3.0f + Random.Range(0.0f, 3.0f));
		iTween.MoveTo(this.gameObject, iTween.Hash("position", beginPosition + offset, "time", moveTime ,"oncomplete", "OnTweenComplete", "oncompletetarget", this.gameObject, "easetype", "easeInOutBack"));
	}
}
