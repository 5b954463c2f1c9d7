/*
 * Scrolls the level map camera along the world x axis by dragging, and on desktop also by holding
 * keys. The script sits on the camera and moves its parent, projecting screen points onto the y=0
 * plane to turn drags into world distances. While the pointer is held, the parent follows the drag
 * directly and records its velocity. On release, a target ahead of the current position is set
 * from that velocity, and the parent eases toward it with SmoothDamp. Positions are clamped
 * between two stop transforms, and the last x is kept in a static field so a reloaded map starts
 * where it was left.
 */
using UnityEngine;

public class LevelMapScroller : MonoBehaviour
{
    //-------------------------------------------------------------------------
    #region VARS
    static public bool movingByUser;
    
    public Transform background;
    /// <summary>
    /// The parent's x is kept between these two stops, inset by half the visible height at the
    /// plane.
    /// </summary>
    public Transform topStop;
    public Transform bottomStop;
    
    public bool      debugDrawTarget;
    
    Transform    thisTransform;
    /// <summary>
    /// The parent is what actually moves; the camera stays fixed relative to it.
    /// </summary>
    Transform    cameraTranslate;
    
    bool     buttonIsDown;
    
    Vector3  beginPosition       = Vector3.zero;
    Vector3  lastPlanePosition   = Vector3.zero;
    Vector3  scrollVelocity      = Vector3.zero;
    Vector3  targetPlanePosition = Vector3.zero;
    
    bool     useTouch;
    
    /// <summary>
    /// The world distance spanned by the screen height on the plane, computed in SetFOV and used as
    /// the clamp margin.
    /// </summary>
    float    cameraHeightAtPlane;
    float    halfCameraHeightAtPlane;
    
    Vector3  debugTargetPlanePosition = Vector3.zero;

    #endregion
    //-------------------------------------------------------------------------
    #region MONO

    void Start()
    {
        thisTransform = transform;
        cameraTranslate = transform.parent;
        // Starting the target at the current position keeps SmoothDamp from moving the camera on
        // the first frame.
        targetPlanePosition = cameraTranslate.position;

        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            useTouch = true;
        }
        else
        {
            useTouch = false;
        }

        SetFOV();
        
        movingByUser = false;

        // A value of 0 counts as "no saved position"; any other value moves both the camera and
        // the target to it, so the camera neither jumps nor drifts back.
        if (targetStartPositionX != 0)
        {
            cameraTranslate.transform.position += new Vector3(targetStartPositionX - cameraTranslate.transform.position.x, 0, 0);
            targetPlanePosition += new Vector3(targetStartPositionX - targetPlanePosition.x, 0, 0);
        }
    }
    /// <summary>
    /// Written every frame while no button is held, so it holds the last eased and clamped x for
    /// the next Start.
    /// </summary>
    static public float targetStartPositionX = 0;

    public void SetTargetPlanePosition(Vector3 position)
    {
        // Only x is kept, matching the single scroll axis.
        position.z = 0.0f;
        position.y = 0.0f;

        targetPlanePosition = position;
    }
    void SetFOV()
    {
        // Treats 80 degrees as the horizontal field of view and converts it to the vertical one
        // Unity uses: 2*atan(tan(40°)*h/w). At 1024x768 this gives 2*atan(0.839*0.75) ≈ 64.4
        // degrees.
        float TAN_FOV_HALVED = 80.0f * Mathf.Deg2Rad;
        float ratio = (float)Screen.height / (float)Screen.width;

        float new_fovRad = 2.0f * Mathf.Atan(Mathf.Tan(TAN_FOV_HALVED / 2.0f) * ratio);
        float new_fovDeg = Mathf.Rad2Deg * new_fovRad;
        
        camera.fieldOfView = new_fovDeg;


        // Projects the bottom and top of the centre column onto the plane; runs after the FOV
        // change so the projection uses the new view.
        Vector3 aa = GetPositionAtTranslatePlane(new Vector3(Screen.width / 2, 0, 0));
        Vector3 ba = GetPositionAtTranslatePlane(new Vector3(Screen.width / 2, Screen.height, 0));

        cameraHeightAtPlane = Vector3.Distance(aa, ba);
        halfCameraHeightAtPlane = cameraHeightAtPlane / 2.0f;
    }
    void LateUpdate()
    {
        // Both branches use the mouse path, which Unity also feeds from the first touch on mobile
        // by default.
        if(useTouch)
        {
            UpdateMouse();
        }
        else
        {
            UpdateMouse();
            
            // Each key moves the target at 10, 20 or 30 units per second: E, D and C toward
            // negative x, and Q, A and Z toward positive x. UpdateInput then eases the camera
            // toward the target.
            if (Input.GetKey(KeyCode.E))
            {
                targetPlanePosition += new Vector3(-10.0f * Time.deltaTime, 0, 0);
            }
            if (Input.GetKey(KeyCode.D))
            {
                targetPlanePosition += new Vector3(-20.0f * Time.deltaTime, 0, 0);
            }
            if (Input.GetKey(KeyCode.C))
            {
                targetPlanePosition += new Vector3(-30.0f * Time.deltaTime, 0, 0);
            }
            if (Input.GetKey(KeyCode.Q))
            {
                targetPlanePosition += new Vector3(10.0f * Time.deltaTime, 0, 0);
            }
            if (Input.GetKey(KeyCode.A))
            {
                targetPlanePosition += new Vector3(20.0f * Time.deltaTime, 0, 0);
            }
            if (Input.GetKey(KeyCode.Z))
            {
                targetPlanePosition += new Vector3(30.0f * Time.deltaTime, 0, 0);
            }
        }
    }
    void UpdateTouch()
    {
        if(Input.touchCount > 0)
        {
            Touch[] touches = Input.touches;
            // Only the first touch is used.
            Touch t = touches[0];

            if(t.phase == TouchPhase.Began)
            {
                BeginInput(new Vector3(t.position.x, t.position.y, 0));
            }
            if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
            {
                EndInput();
            }
            UpdateInput(Input.mousePosition);
        }
    }
    void UpdateMouse()
    {
        if(Input.GetMouseButtonDown(0))
        {
            BeginInput(Input.mousePosition);
        }
        if(Input.GetMouseButtonUp(0))
        {
            EndInput();
        }
        
        // Only feeds the gizmo drawn in OnDrawGizmos.
        debugTargetPlanePosition = new Vector3(cameraTranslate.position.x + scrollVelocity.x * 0.15f, 0.0f, 0.0f);
        
        UpdateInput(Input.mousePosition);
    }
    void BeginInput(Vector3 position)
    {
        buttonIsDown = true;
        beginPosition = position;

        // Clearing the velocity on press stops any glide, so the map holds still under the
        // pointer.
        scrollVelocity = Vector3.zero;
    }
    void UpdateInput(Vector3 position)
    {            
        if(buttonIsDown)
        {
            if(!movingByUser)
            {
                // The 20 px dead zone keeps a tap from scrolling the map. The plane point is
                // sampled only when dragging begins, so the first Translate step is measured from
                // there.
                if(Vector3.Distance(beginPosition, position) > 20.0f)
                {
                    movingByUser = true;
                    lastPlanePosition = GetPositionAtTranslatePlane(position);
                }
            }
            else
            {
                Vector3 velocity = Translate(GetPositionAtTranslatePlane(position));
            
                // Speeds of 1 unit/s or less are ignored, so holding still just before release
                // keeps the last real drag speed for the glide.
                if(velocity.magnitude > 1.0f)
                {
                    scrollVelocity = velocity;
                }
            }
        }
        else
        {        
            // Eases toward the target over about 0.6 s; scrollVelocity is SmoothDamp's running
            // state and carries the drag speed into the glide.
            cameraTranslate.position = Vector3.SmoothDamp(cameraTranslate.position,
                                                          targetPlanePosition,
                                                          ref scrollVelocity,
                                                          0.6f);

            ClampTranslate();    
            
            // Stored after clamping, so the saved x always lies within the stops.
            targetStartPositionX = cameraTranslate.position.x;        
        }
    }
    void EndInput()
    {
        buttonIsDown = false;
        movingByUser = false;

        // Aims 0.3 s of the last drag velocity ahead; for example, a velocity of -50 units/s at x
        // 100 gives a target of 85.
        targetPlanePosition = new Vector3(cameraTranslate.position.x + scrollVelocity.x * 0.3f, 0.0f, 0.0f);
    }
    void OnDrawGizmos()
    {
        if(debugDrawTarget)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(debugTargetPlanePosition, 1.0f);
        }
    }
    #endregion
    //-------------------------------------------------------------------------
    #region FUNCTIONS

    Vector3 Translate(Vector3 planePosition)
    {
        // Last minus new moves the camera opposite to the pointer, so the map appears to follow
        // it.
        Vector3 delta = lastPlanePosition - planePosition;
        
        delta.y = 0.0f;
        delta.z = 0.0f;
        
        cameraTranslate.position += delta;
        
        // When the camera is clamped, delta becomes zero, so lastPlanePosition resets to the
        // pointer and the returned velocity is zero.
        if(ClampTranslate())
        {
            delta = Vector3.zero;
        }
        // calculate difference of last drag position compared to new drag position
        lastPlanePosition = planePosition + delta;
        
        // Converts the per-frame step into units per second.
        Vector3 movement = delta / Time.deltaTime;
        return movement;
    }

    bool ClampTranslate()
    {
        // The upper limit is topStop minus half the view height, and the lower is bottomStop plus
        // it; for example, topStop 100 with half height 12 caps x at 88. Clamping also zeroes y
        // and z.
        if(cameraTranslate.position.x > topStop.position.x - halfCameraHeightAtPlane)
        {
            cameraTranslate.position = new Vector3(topStop.position.x - halfCameraHeightAtPlane, 0, 0);
            return true;
        }
        else if(cameraTranslate.position.x < bottomStop.position.x + halfCameraHeightAtPlane)
        {
            cameraTranslate.position = new Vector3(bottomStop.position.x + halfCameraHeightAtPlane, 0, 0);
            return true;
        }
        return false;
    }
    Vector3 GetPositionAtTranslatePlane(Vector3 screenPos)
    {
        return GetPositionAtTranslatePlane(camera, thisTransform, screenPos);
    }
    static public Vector3 GetPositionAtTranslatePlane(Camera cam, Transform transform, Vector3 screenPos)
    {
        // Gives a point 1 unit in front of the camera along the pointer's screen ray.
        Vector3 worldPos = cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 1));

        // Scaling the ray offset by h2/h1 extends it to y=0. For example, with the camera at y 10
        // and the near point at y 9.5, the scale is 20, so the offset of -0.5 becomes -10. A level
        // ray (h1 of 0) gives an infinite scale.
        float h1 = Mathf.Abs(worldPos.y - transform.position.y);
        float h2 = Mathf.Abs(transform.position.y);
        
        float scale = h2 / h1;
        
        worldPos = (worldPos - transform.position) * scale + transform.position;
        
        return worldPos;
    }
    #endregion
}
