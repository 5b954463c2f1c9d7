/*
 * Moves a camera rig between slide positions to play a story. Slides advance on a timer until the
 * user steps or drags through BeginInput, UpdateInput and EndInput. On release, a drag settles at
 * most one slide from the current one. On the last slide the skip button moves away and the
 * level-map button moves in. The screen is kept awake while the app has focus, and the menu music
 * is paused at Start and resumed when leaving for the level map.
 */
using UnityEngine;
using System.Xml.Serialization;

public class StoryCameraController : MonoBehaviour
{
	
	private const float STORY_TIME_PER_SLIDE = 3.0f;
	
	public Transform cameraTranslate;
	public Transform[] slides;
	
	/// <summary>
	/// Thresholds in seconds since the story began, compared against one running timer. Entry i is
	/// the time at which slide i is left.
	/// </summary>
	public float[] nextSlideTimeIndexes;
	
	private Vector3 beginPosition = Vector3.zero;
	
	private Vector3 lastPlanePosition = Vector3.zero;
	private Vector3 scrollVelocity = Vector3.zero;
	/// <summary>
	/// Static, so other code can tell when a drag is under way. It becomes true once the pointer
	/// has moved more than 20 units from where the press began.
	/// </summary>
	public static bool movingByUser = false;
	
	private Vector3 targetPlanePosition = Vector3.zero;
	
	public GameObject levelMapButton;
	public GameObject skipButton;
	
	private Vector3 levelMapButtonVisibleLocalPos;
	private Vector3 levelMapButtonInvisibleLocalPos;
	private Vector3 skipButtonVisibleLocalPos;
	private Vector3 skipButtonInvisibleLocalPos;
	
	private int currentSlide = 0;
	
	private Transform thisTransform;
	
	public Transform leftStop;
	public Transform rightStop;
	
	private bool buttonIsDown = false;
	
	private Vector3 debugTargetPlanePosition = Vector3.zero;
	
	private float storyTimer = 0;
	
	private bool advanceStoryAutomatically = true;
	
	void Awake() {
		
		thisTransform = transform;
		
		// The stops are replaced with the first and last slides, so the clamp range always matches
		// the slide list.
		leftStop =  slides[0];
		rightStop = slides[slides.Length - 1];
		
		levelMapButtonVisibleLocalPos = levelMapButton.transform.localPosition;
		skipButtonVisibleLocalPos = skipButton.transform.localPosition;
		// Each hidden position mirrors the visible one across the parent's x-z plane: a local y of
		// 30 becomes -30, with x and z kept.
		levelMapButtonInvisibleLocalPos = levelMapButton.transform.localPosition - new Vector3(0, levelMapButton.transform.localPosition.y * 2, 0);
		skipButtonInvisibleLocalPos = skipButton.transform.localPosition - new Vector3(0, skipButton.transform.localPosition.y * 2, 0);
		
		// Only the level-map button starts hidden; the skip button starts in place.
		levelMapButton.transform.localPosition = levelMapButtonInvisibleLocalPos;
		iTween.Init(levelMapButton);
		iTween.Init(skipButton);
		
		// Prevents the device from sleeping during the story. OnApplicationFocus and OnDestroy
		// hand control back to the system setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
	}
	
	void OnApplicationFocus(bool focus) {
		
		// Sleep is allowed again while the app is unfocused and blocked again when focus returns.
		if (focus) {
			Debug.Log("Getting focus");
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		else {
			Debug.Log("Losing focus");
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
		
	}
	
	void Start ()
	{
		// The menu music object may be absent, so both the object and its component are checked
		// before pausing.
		GameObject bgmController = GameObject.Find("BackgroundMusicMenu");
		
		if (bgmController != null) {
			LoopAtSpecificTimeMenu loopAtSpecificTime = bgmController.GetComponent<LoopAtSpecificTimeMenu>();
			if (loopAtSpecificTime) {
				loopAtSpecificTime.PauseMusic();
			}
		}
		
		SetFOV();
		LoadingScreen.LevelLoaded();
		audio.Play();
	}
	
	void ShowEndButton()
	{
		// The buttons swap in 0.2 seconds. Their stored local positions are turned into world
		// positions through each button's parent before being passed to MoveTo.
		iTween.MoveTo (skipButton, iTween.Hash ("position", 
			skipButton.transform.parent.TransformPoint (skipButtonInvisibleLocalPos), 
			"time", 
			.2f, 
			"easetype",
			"easeInCubic"));
		
		iTween.MoveTo (levelMapButton, iTween.Hash ("position", 
			levelMapButton.transform.parent.TransformPoint (levelMapButtonVisibleLocalPos), 
			"time", 
			.2f, 
			"easetype",
			"easeOutBack"));
	}
	
	void HideEndButton()
	{
		iTween.MoveTo (skipButton, iTween.Hash ("position", 
			skipButton.transform.parent.TransformPoint (skipButtonVisibleLocalPos), 
			"time", 
			.2f, 
			"easetype",
			"easeOutBack"));
		
		// Mirror of ShowEndButton: skip comes back and the level-map button drops out of view.
		iTween.MoveTo (levelMapButton, iTween.Hash ("position", 
			levelMapButton.transform.parent.TransformPoint (levelMapButtonInvisibleLocalPos), 
			"time", 
			.2f, 
			"easetype",
			"easeInCubic"));
	}
	
	void SetFOV()
	{
		float desiredHalfFOV = 80;        // in degrees.
		
		// convert to radians and account for non-square aspect ratios:
		float aspect = (float)Screen.height / (float)Screen.width;
		float hFOVRad = desiredHalfFOV * Mathf.Deg2Rad;
		
		// The 80 degrees is halved before the tangent, so it acts as the full horizontal angle. On
		// a 1024x768 screen the aspect is 0.75, tan(40°) × 0.75 ≈ 0.629, atan gives ≈ 32.2°, and
		// vFOV ≈ 64.4°.
		float vFOV = 2.0f * Mathf.Atan(Mathf.Tan(hFOVRad / 2.0f) * aspect) * Mathf.Rad2Deg;
		
		camera.fieldOfView = vFOV;
	}
	
	Vector3 GetPositionAtTranslatePlane(Vector3 screenPos)
	{
		return LevelMapScroller.GetPositionAtTranslatePlane(camera, thisTransform, screenPos);
	}
	
	public void NextSlide() 
	{
		if (currentSlide < slides.Length - 1)
		{
			currentSlide++;
			GoToSlide(currentSlide);
		}
		// Any manual step turns automatic advancing off. Nothing here turns it back on.
		advanceStoryAutomatically = false;
	}
	
	public void PrevSlide() 
	{
		if (currentSlide > 0)
		{
			currentSlide--;
			GoToSlide(currentSlide);
		}
		advanceStoryAutomatically = false;
	}
	
	void GoToSlide(int slide) 
	{
		// Jumps straight to the slide with no tween. Only the end buttons animate.
		cameraTranslate.position = slides[slide].position;
		if (slide == slides.Length - 1)
		{
			ShowEndButton();
		}
		else
		{
			HideEndButton();
		}
		// Stores the index so that calls with an index other than currentSlide also keep it in
		// sync.
		currentSlide = slide;
	}
	
	public void OnLevelMapClick()
	{
		GameObject bgmController = GameObject.Find("BackgroundMusicMenu");
		
		if (bgmController != null) {
			LoopAtSpecificTimeMenu loopAtSpecificTime = bgmController.GetComponent<LoopAtSpecificTimeMenu>();
			if (loopAtSpecificTime) {
				loopAtSpecificTime.ResumeMusic();
			}
		}
		
		audio.Stop();
		
		LoadingScreen.LoadLevel("levelmap");
	}
	
	public void OnSkipClick()
	{
		OnLevelMapClick();
	}
	
	void Update()
	{
		// Recomputed every frame so that a change in screen size or orientation is picked up.
		SetFOV();
		
		if (advanceStoryAutomatically) {
		// The timer is cumulative, so the thresholds are absolute. With values [3, 6], slide 0
		// moves to 1 after 3 s and slide 1 moves to 2 after 6 s. Advancing stops once either the
		// thresholds or the slides run out.
		storyTimer += Time.deltaTime;
		
		// auto-move story
		if (currentSlide < nextSlideTimeIndexes.Length && 
			storyTimer > nextSlideTimeIndexes[currentSlide] && 
			currentSlide < slides.Length - 1) 
		{
			currentSlide++;
			GoToSlide(currentSlide);
		}
		}
	}
	
	void BeginInput(Vector3 position)
	{
		buttonIsDown = true;
		beginPosition = position;
		
		scrollVelocity = Vector3.zero;
		
		// Any touch stops the timed story and clears the leftover fling speed.
		advanceStoryAutomatically = false;
	}
	
	void UpdateInput(Vector3 position)
	{
		if (buttonIsDown) 
		{			
			if (!movingByUser) 
			{
				// The plane anchor is only taken when the 20-unit threshold is crossed, so small
				// movements before that never move the camera.
				if (Vector3.Distance(beginPosition, position) > 20)
				{
					movingByUser = true;
					lastPlanePosition = GetPositionAtTranslatePlane(position);
				}
			} 
			else 
			{
				Vector3 inertia = Translate(GetPositionAtTranslatePlane(position));
				
				// Only frames faster than 10 units per second replace the fling speed. Slower
				// frames leave the last fast value in place for EndInput.
				if (inertia.magnitude > 10) {
					scrollVelocity = inertia;
				}
			}
		} else {
			// no input
			cameraTranslate.position = Vector3.SmoothDamp(cameraTranslate.position, targetPlanePosition, ref scrollVelocity, 0.1f);
			// Clamps after easing so the rig never rests beyond the first or last slide.
			ClampTranslate();
		}
	}
	
	void EndInput()
	{

		buttonIsDown = false;
		movingByUser = false;
		
		// Looks 0.3 seconds of fling speed ahead along z only, with x and y zeroed, to pick the
		// nearest slide.
		Vector3 targetPlanePositionXZZero = new Vector3(0, 0, cameraTranslate.position.z + scrollVelocity.z * 0.3f);

		
		int targetSlide = 0;
		float minDist = Vector3.Distance(targetPlanePositionXZZero, slides[0].position);
		
		for (int i = 1; i < slides.Length; i++) {
			float currentDist = Vector3.Distance(targetPlanePositionXZZero, slides[i].position);
			if (currentDist < minDist) {
				minDist = currentDist;
				targetSlide = i;
			}
		}
		
		// Moves at most one slide toward the nearest one, so a long fling cannot skip slides. For
		// example, current 1 with nearest 4 goes to 2.
		if (targetSlide > currentSlide) {
			currentSlide++;
		} else if (targetSlide < currentSlide) {
			currentSlide--;
		}
		
		GoToSlide(currentSlide);
		
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(debugTargetPlanePosition, 1.0f);
	}
	
	// returns inertia
	Vector3 Translate(Vector3 planePosition)
	{
		
		// The rig moves by the pointer's plane movement reversed, on z only.
		Vector3 inertia = lastPlanePosition - planePosition;
		inertia.x = 0; 
		inertia.y = 0;
		
		cameraTranslate.position += inertia;
		if (ClampTranslate())
		{
			inertia = Vector3.zero;
		}
		
		// Advances the anchor by the applied offset, because moving the camera shifts which plane
		// point lies under the pointer. On a clamped frame the offset is zero.
		lastPlanePosition = planePosition + inertia;
		
		// Returned in units per second; a clamped frame returns zero.
		Vector3 velocity = inertia / Time.deltaTime;
		
		return velocity;
	}
	
	// true if clamped
	bool ClampTranslate()
	{

				// Slide z values decrease from first to last. Past either end, the rig is snapped
				// to that slide's whole position, not only its z.
				if (cameraTranslate.position.z > leftStop.position.z)
				{
					
					cameraTranslate.position = leftStop.position;
					
					return true;
				}
				
				if (cameraTranslate.position.z < rightStop.position.z)
				{

					cameraTranslate.position = rightStop.position;
					
					return true;
				}
		return false;
			
	}
	
	void OnDestroy()
	{
		// Hands sleep control back to the system when the scene is torn down.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
}
