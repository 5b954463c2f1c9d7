/*
 * Turns a mill's object continuously around the world up axis at a fixed rate.
 */
using UnityEngine;

public class LevelMapMillRotation : MonoBehaviour
{
    //-------------------------------------------------------------------------
    #region VARS

    Transform  thisTransform;

    #endregion
    //-------------------------------------------------------------------------
    #region MONO

    void Start()
    {
        thisTransform = transform;
    }
    void Update()
    {
        // Multiplying by deltaTime gives the same turn per second at any frame rate.
        transform.RotateAround(Vector3.up, 3.0f * Time.deltaTime);
    }
    #endregion
}
