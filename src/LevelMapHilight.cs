/*
 * Spins its object continuously around the world up axis at a fixed rate, scaled by frame time so
 * the speed does not depend on frame rate.
 */
using UnityEngine;

public class LevelMapHilight : MonoBehaviour
{
    //-------------------------------------------------------------------------
    #region VARS

    static float       ROTATE_SPEED = 2.0f;

    Transform  thisTransform;

    #endregion
    //-------------------------------------------------------------------------
    #region MONO

    void Start()
    {
        // Caches the transform so Update avoids looking up the property every frame.
        thisTransform = transform;
    }
    void Update()
    {
        thisTransform.RotateAround(Vector3.up, ROTATE_SPEED * Time.deltaTime);
    }
    #endregion
}
