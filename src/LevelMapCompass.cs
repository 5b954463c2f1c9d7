/*
 * Swings a compass needle back and forth with an endless chain of iTween rotations to random
 * angles near 90 degrees about y, where each completion starts the next. When OnPress receives
 * true, the tween stops. On release, a punch rotation with a random amount plays, and its
 * completion resumes the swinging.
 */
using UnityEngine;

public class LevelMapCompass : MonoBehaviour
{
    //-------------------------------------------------------------------------
    #region VARS

    float oldAngle;

    #endregion
    //-------------------------------------------------------------------------
    #region MONO

    void Start()
    {
        iTween.Init(gameObject);
        SetRotationTween();
        // Disabling the script does not stop the tween or its completion callback.
        enabled = false;
    }
    void Update()
    {
    }
    #endregion
    //-------------------------------------------------------------------------
    #region TWEEN

    void OnRotateToComplete()
    {
        SetRotationTween();
    }
    void OnPress(bool isPressed)
    {
        if(isPressed)
        {
            iTween.Stop(gameObject);
        }
        else
        {
            // A 2 s punch with a random z amount within ±25 degrees; it ends through the same
            // callback, so the idle swing resumes.
            iTween.PunchRotation(gameObject, iTween.Hash("amount", new Vector3(0.0f, 0.0f, UnityEngine.Random.Range(-25.0f, 25.0f)),
                                                         "time", 2.0f,
                                                         "oncomplete", "OnRotateToComplete",
                                                         "oncompletetarget", gameObject));
        }
    }
    void SetRotationTween()
    {
        // Yaw deviates up to ±10 degrees from 90, and each swing takes 2 to 5 s.
        float b = UnityEngine.Random.Range(-10.0f, 10.0f);
        float t = 2.0f + UnityEngine.Random.Range(0.0f, 3.0f);

        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3( 90.0f, 90.0f + b, 0.0f ),
                                                "time", t,
                                                "oncomplete", "OnRotateToComplete",
                                                "oncompletetarget", gameObject,
                                                "easetype", "easeInOutBack"));
    }
    #endregion
}
