/*
 * Bobs a ship around its start position with an endless chain of iTween moves to random nearby
 * points, where each completion starts the next. When OnPress receives true, the tween stops. On
 * release, the ship tips to a random roll, then springs back to its start rotation, after which
 * drifting resumes. Start position and rotation are captured once in Start, and every later tween
 * is relative to them.
 */
using UnityEngine;

public class LevelMapShip : MonoBehaviour
{
    //-------------------------------------------------------------------------
    #region VARS

    Vector3   beginPosition;
    Vector3   beginRotation;
    
    public float halfHorizontalMovementRange = 1.0f;
    
    #endregion
    //-------------------------------------------------------------------------
    #region MONO

    void Start()
    {
        iTween.Init(gameObject);
        
        beginPosition = transform.position;
        // Euler angles are stored so rotation tweens can add a roll offset to them.
        beginRotation = transform.eulerAngles;
        
        SetTween();
        // Disabling the script does not stop the tweens or their completion callbacks.
        enabled = false;
    }
    void Update()
    {
    }
    #endregion
    //-------------------------------------------------------------------------
    #region TWEEN

    void OnTweenComplete()
    {
        SetTween();
    }
    void OnRotateTweenComplete()
    {
        // An elastic spring back over 1.8 s; its completion calls OnTweenComplete to resume
        // drifting.
        iTween.RotateTo(gameObject, iTween.Hash("rotation", beginRotation,
                                                "time", 1.8f,
                                                "easetype", "easeOutElastic",
                                                "oncomplete", "OnTweenComplete",
                                                "oncompletetarget", gameObject));
    }
    void OnPress(bool isPressed)
    {
        if(isPressed)
        {
            iTween.Stop(gameObject);
        }
        else
        {
            // A quick 0.12 s tip to a random roll within ±25 degrees about z; its completion
            // triggers the spring back.
            iTween.RotateTo(gameObject, iTween.Hash("rotation", beginRotation + new Vector3(0.0f, 0.0f, UnityEngine.Random.Range(-25.0f, 25.0f)),
                                                    "time", 0.12f,
                                                    "easetype", "easeInCubic",
                                                    "oncomplete", "OnRotateTweenComplete",
                                                    "oncompletetarget", gameObject));
        }
    }
    void SetTween()
    {    
        // The offset is within ±range on x and a tenth of that on z, with y fixed; range 1 gives x
        // in -1..1 and z in -0.1..0.1. Each move lasts 3 to 6 s.
        Vector3  relativeTargetPosition = new Vector3(UnityEngine.Random.Range(-halfHorizontalMovementRange, halfHorizontalMovementRange), 0.0f, UnityEngine.Random.Range(-(halfHorizontalMovementRange * 0.1f), (halfHorizontalMovementRange * 0.1f)));
        float    t = 3.0f + UnityEngine.Random.Range(0.0f, 3.0f);
        
        iTween.MoveTo(gameObject, iTween.Hash("position", beginPosition + relativeTargetPosition,
                                              "time", t,
                                              "oncomplete", "OnTweenComplete",
                                              "oncompletetarget", gameObject,
                                              "easetype", "easeInOutBack"));
    }
    #endregion
}
