/*
 * Moves a cloud in a straight line from its start position to start plus endPosition, then snaps
 * it back and repeats forever using iTween. Each cloud begins at a random point along the path and
 * first covers only the remaining part, timed so its speed matches later loops.
 */
using UnityEngine;
using System;

public class LevelMapCloud : MonoBehaviour
{
    //-------------------------------------------------------------------------
    #region VARS

    Vector3 beginPosition;
    public Vector3 endPosition = Vector3.zero;
    public float time = 10.0f;

    #endregion
    //-------------------------------------------------------------------------
    #region MONO

    void Awake()
    {
        iTween.Init(gameObject);
    }
    void Start()
    {
        beginPosition = transform.position;
        float rand = UnityEngine.Random.Range(0.0f, 1.0f);
        // Reduces to position + endPosition * rand; for example, rand 0.25 starts the cloud a
        // quarter of the way along.
        transform.position = transform.position + ((transform.position + endPosition) - transform.position) * rand;

        // The remaining fraction of the full duration keeps the speed equal to a full pass; with
        // time 10 and rand 0.25, the first move lasts 7.5 s.
        float timeToMove = (1.0f - rand) * time;
        Tween(timeToMove);
        // Disabling this script stops only its frame callbacks; the tween keeps running and still
        // calls OnMoveComplete.
        enabled = false;
    }
    #endregion
    //-------------------------------------------------------------------------
    #region TWEEN

    void Tween(float timeToMove)
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", beginPosition + endPosition,
                                              "time", timeToMove,
                                              "easetype", "linear",
                                              "oncomplete", "OnMoveComplete",
                                              "oncompletetarget", gameObject));
    }
    void OnMoveComplete()
    {
        // Snapping back before the next tween makes every later loop a full pass lasting time
        // seconds.
        transform.position = beginPosition;
        Tween(time);
    }
    #endregion
    //-------------------------------------------------------------------------
    #region FUNCTIONS
    #endregion
}
