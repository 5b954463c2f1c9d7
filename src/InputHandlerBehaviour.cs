/*
 * Drives a camera rig from mouse or touch input: the camera sits under a rotating parent, which
 * sits under a translating grandparent. Each late update, unless the game is paused, input becomes
 * grab-style panning, yaw and pitch rotation, or zoom toward the rotating parent. A press only
 * becomes a drag past a pixel threshold, and any drag cuts short the intro tween that flies the
 * camera to its rest position. Ending a drag reports the camera move to Tutorial.
 */
using UnityEngine;

public class InputHandlerBehaviour : MonoBehaviour {
	public const float TRANSLATE_PLANE_HEIGHT = 0.1f;
	#region Camera settings
	/// <summary>
	/// A drag across the full screen height or width turns the camera this many times 360 degrees.
	/// </summary>
	public	float	rotationsPerScreenSize = 1.0f;
	public	const	float	CAMERA_ANGLE_START	= 45f;
	public	const	float	CAMERA_ANGLE_MIN	= 40f;
	public	const	float	CAMERA_ANGLE_MAX	= 87f;
	public	const	float	CAMERA_ZOOM_MIN		= 8f;
	public	const	float	CAMERA_ZOOM_MAX		= 20f;
	#endregion
	#region Input settings
	/// <summary>
	/// Pixels the mouse must travel from its press point before a drag begins.
	/// </summary>
	public float mouseMoveThreshold = 10f;
	private const float TOUCH_MOVE_THRESHOLD_DEFAULT = 25f;
	private float touchMoveThreshold = TOUCH_MOVE_THRESHOLD_DEFAULT;
	#endregion
	#region Variables
	/// <summary>
	/// Starts true so the first StopTween call snaps to the rest position; afterwards StopTween
	/// does nothing.
	/// </summary>
	private	bool	tweenIsActive = true;
	
	private bool useTouch;
	private const int MOUSEBUTTON_ROTATE = 1;
	private const int MOUSEBUTTON_TRANSLATE = 0;
		
	private TwoFingerMode twoFingerMode;

	private Transform	thisTransform;
	private Transform	cameraRotateTransform;
	private Transform	cameraTranslateTransform;
	private Vector3 	cameraStartLocalPosition;
	
	private bool	hasActiveMouseButton;
	/// <summary>
	/// Gesture mode set by BeginMoving: 0 idle, 1 one-finger pan, 2 pinch; touch handling branches
	/// on this as well as on the touch count.
	/// </summary>
	private int		numberOfFingers;
	private int		activeMouseButton;
	private Vector3	inputDownPosition;
	
	/// <summary>
	/// Vector2.zero marks it unset; the first moved position of a single touch is stored here and
	/// cleared by EndMoving.
	/// </summary>
	public		Vector2	touchBeginPosition = Vector2.zero;
				
	private Vector3	beginMovingInputPosition;
	private Vector3	beginMovingEulerAngles;
	private Vector3	lastPlanePoint;
	
	private float	prevAngle;
	private Vector2	prevAvg;
	private float	prevDistance;
	#endregion	
	
	public static bool inputIsMoving = false;
	
	#region enums
	private enum TwoFingerMode {
		Unsure,
		Rotate,
		Zoom
	};
	#endregion
	
	void Awake() {
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			useTouch = true;
		} else {
			useTouch	= false;
		}
		inputIsMoving				= false;
		
		thisTransform				= transform;
		cameraRotateTransform		= thisTransform.parent;
		cameraTranslateTransform	= thisTransform.parent.parent;

		// Yaw starts at CAMERA_ANGLE_START unless XPlay.GetKeyboardSlided() returns true, then at
		// 0; pitch always starts at CAMERA_ANGLE_START.
		float gebruikEersteWaardeAls = 0;
		if(!XPlay.GetKeyboardSlided()) {
			 gebruikEersteWaardeAls = CAMERA_ANGLE_START;
		}
		
		cameraRotateTransform.eulerAngles = new Vector3(CAMERA_ANGLE_START, gebruikEersteWaardeAls, 0);
		
		// Larger threshold for starting a translation on
		// high-resolution iOS screens.
		DetermineTouchMoveThreshold();

		iTween.Init(this.gameObject);
	}
	
	void Start() {
		cameraStartLocalPosition	= thisTransform.localPosition;
		
		// The rest position is stored first, then the camera is pushed up and back so
		// LoadingScreenStartClicked can tween it home.
		thisTransform.localPosition			+= new Vector3(0, 7.5f, -10);
	}
	
	public void LoadingScreenStartClicked() {
		// Flies to the rest position over 1.5 seconds regardless of time scale, facing the
		// rotating parent; on completion StopTween snaps it exactly into place.
		iTween.MoveTo(gameObject, iTween.Hash("position", cameraStartLocalPosition, "time", 1.5f, "easetype", "easeInOutQuad", "ignoretimescale", true, "oncompletetarget", this.gameObject, "oncomplete", "StopTween", "looktarget", thisTransform.parent.gameObject, "islocal", true));
	}
	
	void StopTween() {
		if(tweenIsActive) {
			iTween.Stop(gameObject);
			thisTransform.localPosition = cameraStartLocalPosition;	
			tweenIsActive = false;
		}
	}
	
	public bool IsTweenActive() { return tweenIsActive; }
	
	private void DetermineTouchMoveThreshold() {
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			// Only on iPhone, and only for screen heights of 640 or 1536, the 25-pixel threshold
			// is doubled to 50.
			if(Screen.height == 640 || Screen.height == 1536) {
				touchMoveThreshold *= 2;
			}
		}
	}
	
	void LateUpdate() {
		if (!CameraController.gameIsPaused) {
			if (useTouch) {
				UpdateTouch();
			} else {
				UpdateMouse();
			}
		}
	}

	void UpdateMouse() {
		// If we're moveing...
		// do we take any input anymore?
		if (hasActiveMouseButton) {
			// Releasing either button ends the drag, whichever one started it.
			if (Input.GetMouseButtonUp(MOUSEBUTTON_TRANSLATE) || Input.GetMouseButtonUp(MOUSEBUTTON_ROTATE)) {
				EndMoving();
			}
		}
		
		if (hasActiveMouseButton) {
			if (!inputIsMoving && Vector3.Distance(Input.mousePosition, inputDownPosition) > mouseMoveThreshold) {
				BeginMoving(Input.mousePosition);
			}
			if (inputIsMoving) {
				if (activeMouseButton == MOUSEBUTTON_ROTATE) {
					// Rotate
					HandleRotation(Input.mousePosition);
				} else if (activeMouseButton == MOUSEBUTTON_TRANSLATE) {
					// Translate
					HandleTranslation(Input.mousePosition);
				}
			}
		} else {
			if (Input.GetMouseButtonDown(MOUSEBUTTON_TRANSLATE) || Input.GetMouseButtonDown(MOUSEBUTTON_ROTATE)) {
				inputDownPosition		= Input.mousePosition;
				// If both buttons go down in the same frame, the translate button wins.
				activeMouseButton		= Input.GetMouseButtonDown(MOUSEBUTTON_TRANSLATE) ? MOUSEBUTTON_TRANSLATE : MOUSEBUTTON_ROTATE;
				hasActiveMouseButton	= true;
			}
		}
		
		if (Mathf.Abs(Input.GetAxis("Mouse ScrollWheel")) > 0.01f) {
			// Wheel input becomes a zoom ratio clamped to 0.1..1.9, e.g. 0.1 gives 1.2 and -0.1
			// gives 0.8, keeping it inside DoZoom's accepted range.
			DoZoom(Mathf.Clamp((Input.GetAxis("Mouse ScrollWheel") * 2 + 1), 0.1f, 1.9f));
		}
		
		// E, D and C pan right at 1, 2.5 and 5 units per second; Q, A and Z pan left at the same
		// speeds.
		if (Input.GetKey(KeyCode.E)) {
			cameraTranslateTransform.position += cameraRotateTransform.right * Time.deltaTime * 1.0f;
		}
		
		if (Input.GetKey(KeyCode.D)) {
			cameraTranslateTransform.position += cameraRotateTransform.right * Time.deltaTime * 2.5f;
		}
		
		if (Input.GetKey(KeyCode.C)) {
			cameraTranslateTransform.position += cameraRotateTransform.right * Time.deltaTime * 5.0f;
		}
		
		if (Input.GetKey(KeyCode.Q)) {
			cameraTranslateTransform.position += -cameraRotateTransform.right * Time.deltaTime * 1.0f;
		}
		
		if (Input.GetKey(KeyCode.A)) {
			cameraTranslateTransform.position += -cameraRotateTransform.right * Time.deltaTime * 2.5f;
		}
		
		if (Input.GetKey(KeyCode.Z)) {
			cameraTranslateTransform.position += -cameraRotateTransform.right * Time.deltaTime * 5.0f;
		}
	}

	void UpdateTouch() {
		if (Input.touchCount > 0) {
			Touch[] touches = Input.touches;
			// one finger
			if (Input.touchCount == 1 && numberOfFingers == 1) {
				if (inputIsMoving) {
					Vector3 position = new Vector3(touches[0].position.x, touches[0].position.y);
					HandleTranslation(position);
				}
			} else if (Input.touchCount == 1 && numberOfFingers == 0) { // start moving
				if (!inputIsMoving && touches[0].phase == TouchPhase.Moved) {
					// The drag distance is measured from the first moved position, not from where
					// the touch began.
					if (touchBeginPosition == Vector2.zero) {
						Debug.Log("Setting touchBeginPosition");
						touchBeginPosition = touches[0].position;
					}
					if (Vector2.Distance(touches[0].position, touchBeginPosition) > touchMoveThreshold) {
						Debug.Log("Begin moving 1, numberOfFingers: " + numberOfFingers + ", distance: " + Vector2.Distance(touches[0].position, touchBeginPosition));
						BeginMoving(new Vector3(touches[0].position.x, touches[0].position.y));
					}
				}
			} else if (Input.touchCount < 2 && numberOfFingers == 2) {
				// Lifting one finger of a pinch ends the gesture instead of switching to panning.
				Debug.Log("End moving 2, numberOfFingers: " + numberOfFingers);
				EndMoving();
			} else { // (Input.touchCount == 2)
				// Also reached with three or more touches, or with two touches in one-finger mode,
				// where PinchRotate does nothing.
				PinchRotate(touches);
			}
			
			// A first touch that ends or is cancelled ends any gesture, in any mode.
			if (touches[0].phase == TouchPhase.Ended || touches[0].phase == TouchPhase.Canceled) {
				Debug.Log("End moving 1, numberOfFingers: " + numberOfFingers);
				EndMoving();
			}
		} else {
			// With no touches the mode is cleared, so the next touch starts from idle.
			numberOfFingers = 0;
		}
	}

	private void PinchRotate(Touch[] touches) {
		Vector2 avg		= (touches[0].position + touches[1].position) / 2;
		Vector2 diff	= new Vector2(touches[1].position.x - touches[0].position.x, touches[1].position.y - touches[0].position.y);
		float	angle	= Mathf.Atan2(diff.x, diff.y) * Mathf.Rad2Deg + 180.0f;
		
		if (!inputIsMoving) {
			if (touches[0].phase == TouchPhase.Moved || touches[1].phase == TouchPhase.Moved) {
				Debug.Log("Begin moving 2, numberOfFingers: " + numberOfFingers);
				BeginMoving(
					new Vector3(touches[0].position.x, touches[0].position.y),
					new Vector3(touches[1].position.x, touches[1].position.y),
					diff.magnitude, angle);
			}
		} else if (numberOfFingers == 2) {
			// Unwraps across 0/360: prevAngle 350 and angle 10 become 370, a change of +20 instead
			// of -340.
			if (prevAngle > 270 && angle < 90) {
				angle += 360;
			} else if (prevAngle < 90 && angle > 270) {
				angle -= 360;
			}
			
			float angleChange = angle - prevAngle;
			float tDistance = diff.magnitude;
			float distanceChange = tDistance / prevDistance;
			Vector2 translation = avg - prevAvg;
			
			float tAngle = cameraRotateTransform.eulerAngles.x;
			
			// While Unsure, neither prevAngle nor prevDistance is updated, so changes are measured
			// from the gesture start: 3.6 degrees of turn picks Rotate, more than 10% spread or
			// squeeze picks Zoom.
			if (DebugSettings.splitControls && twoFingerMode == TwoFingerMode.Unsure) {
				Debug.Log("Determining mode. angleChange: " + angleChange + ", distanceChange: " + distanceChange);
				if (Mathf.Abs(angleChange) > 3.6f) {
					twoFingerMode = TwoFingerMode.Rotate;
				} else if (distanceChange > 1.1f || distanceChange < 0.9f) {
					twoFingerMode = TwoFingerMode.Zoom;
				}
			}
			
			// Rotate
			if (!DebugSettings.splitControls || twoFingerMode == TwoFingerMode.Rotate) {
				cameraRotateTransform.eulerAngles += new Vector3(0f, -angleChange, 0f);
				prevAngle = angle % 360.0f;
			}
			
			// Zoom
			if (!DebugSettings.splitControls || twoFingerMode == TwoFingerMode.Zoom) {
				DoZoom(distanceChange);
				prevDistance = tDistance;

				// Moving the finger midpoint up lowers the pitch: one rotation per screen on a
				// 1000-pixel-high screen turns 100 pixels into 36 degrees, then pitch is clamped
				// to 40..87.
				tAngle += -translation.y / (Screen.height / rotationsPerScreenSize) * 360f;
				tAngle = Mathf.Clamp(tAngle, CAMERA_ANGLE_MIN, CAMERA_ANGLE_MAX);
				cameraRotateTransform.eulerAngles = new Vector3(tAngle, cameraRotateTransform.eulerAngles.y, 0f);
			}
			
			prevAvg = avg;
		}
	}
	
	private void DoZoom(float distanceChange) {
		// The camera offset from the rotating parent ends up as initial times (2 -
		// distanceChange): from 10, a ratio of 1.1 gives 9 and is applied, 1.2 gives 8, not above
		// CAMERA_ZOOM_MIN, so nothing moves; the last test rejects ratios outside 0..2.
		Vector3 initial		= Camera.mainCamera.transform.position - cameraRotateTransform.position;
		Vector3 newDistance	= initial - initial * distanceChange;
		Vector3 target		= (Camera.mainCamera.transform.position + newDistance) - cameraRotateTransform.position;
		if (target.magnitude > CAMERA_ZOOM_MIN && target.magnitude < CAMERA_ZOOM_MAX && newDistance.magnitude < initial.magnitude) {
			Camera.mainCamera.transform.position += newDistance;
		}
	}
	
	private void BeginMoving(Vector3 position) {
		// Any drag stops the intro tween and snaps the camera to its rest position first.
		StopTween();

		beginMovingInputPosition	= new Vector3(position.x, position.y);
		beginMovingEulerAngles		= cameraRotateTransform.eulerAngles;
		
		lastPlanePoint				= GetPositionAtTranslatePlane(beginMovingInputPosition);
		
		inputIsMoving				= true;
		numberOfFingers				= 1;
	}
	
	private void BeginMoving(Vector3 position1, Vector3 position2, float distance, float angle) {
		StopTween();

		Debug.Log("distance, angle: " + distance + ", " + angle);
		prevAngle		= angle;
		prevDistance	= distance;
		prevAvg			= (new Vector2(position1.x, position1.y) + new Vector2(position2.x, position2.y)) / 2f;
		inputIsMoving	= true;
		numberOfFingers	= 2;
				
		twoFingerMode	= TwoFingerMode.Unsure;
	}
	
	private void EndMoving() {
		bool moved				= inputIsMoving;
		hasActiveMouseButton	= false;
		
		inputIsMoving			= false;
		Debug.Log("Resetting touchBeginPosition");
		touchBeginPosition		= Vector2.zero;
		
		Debug.Log("Fingers: " + numberOfFingers);
		
		// Touch gestures are reported by their mode; mouse input only if a drag began, the
		// translate button counting as one finger.
		if (useTouch) {
			if (numberOfFingers == 1) {
				Tutorial.CameraOneFingerMoved();
			} else if (numberOfFingers == 2) {
				Tutorial.CameraTwoFingersMoved();
			}
		} else if (moved) {
			if (activeMouseButton == MOUSEBUTTON_TRANSLATE) {
				Tutorial.CameraOneFingerMoved();
			} else {
				Tutorial.CameraTwoFingersMoved();
			}
		}
		numberOfFingers			= 0;
		
	}
	
	private void HandleRotation(Vector3 position) {
		// Rotation is measured from the drag start, not the last frame; with one rotation per
		// screen on a 1000-pixel-wide screen, 250 pixels to the right adds 90 degrees of yaw.
		float x	= beginMovingEulerAngles.x + (beginMovingInputPosition.y - position.y) / (Screen.height / rotationsPerScreenSize) * 360.0f;
		
		if (x < CAMERA_ANGLE_MIN) { x = CAMERA_ANGLE_MIN; }
		if (x > CAMERA_ANGLE_MAX) { x = CAMERA_ANGLE_MAX; }
		
		cameraRotateTransform.eulerAngles	= new Vector3(x, beginMovingEulerAngles.y - (beginMovingInputPosition.x - position.x) / (Screen.width / rotationsPerScreenSize) * 360.0f, 0.0f);
	}
	
	private void HandleTranslation(Vector3 position) {
		Vector3 currentPlanePoint	= GetPositionAtTranslatePlane(position);
		// Last minus current moves the rig so the plane point under the pointer stays under it,
		// like dragging the ground.
		Vector3 diff				= lastPlanePoint - currentPlanePoint;
		diff.y = 0;
		
		// Disallow moving too far away from the game.
		Vector3 targetPosition	= cameraTranslateTransform.position + diff;
		int halfCols 			= GridBehavior.GetCols() / 2;
		int halfRows			= GridBehavior.GetRows() / 2;
		
		// Each axis is dropped separately if it would take the rig past half the grid size; 15
		// columns allow -7..7 on x.
		if (targetPosition.x < -halfCols || targetPosition.x > halfCols) { diff.x = 0; }
		if (targetPosition.z < -halfRows || targetPosition.z > halfRows) { diff.z = 0; }

		cameraTranslateTransform.position	+= diff;
		
		// The rig moved by diff on a horizontal plane, so the pointer now lies over
		// currentPlanePoint + diff; storing that keeps the next delta incremental.
		currentPlanePoint	+= diff;
		lastPlanePoint		= currentPlanePoint;
	}
	
	public Vector3 GetPositionAtTranslatePlane(Vector3 screenPos) {
		// The ray from the camera to a point one unit ahead is scaled down to
		// TRANSLATE_PLANE_HEIGHT: camera at y 10.1 and point at 9.6 gives scale 20, landing at y
		// 0.1.
		Vector3 result	= camera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 1.0f));
		
		float angle1	= Mathf.Abs(result.y - thisTransform.position.y);
		float angle2	= Mathf.Abs(thisTransform.position.y - TRANSLATE_PLANE_HEIGHT);
		
		float part		= angle2 / angle1;
		result			= (result - thisTransform.position) * part + thisTransform.position;
		
		return result;
	}
}
