/*
 * Sways a group of child trees together: each child gets its own iTween rotation to a shared
 * random base angle plus a small per-tree offset. Every tween reports back to this object, and a
 * new round starts only after all trees have finished, which keeps the group in step.
 */
using UnityEngine;

public class LevelMapTree : MonoBehaviour
{
    //-------------------------------------------------------------------------
    #region VARS

    float           oldAngle;

    GameObject[]    trees;
    int             done;

    #endregion
    //-------------------------------------------------------------------------
    #region MONO

    void Awake()
    {
        // Children are captured once in Awake; any added later are not animated.
        trees = new GameObject[transform.childCount];
        for(int i = 0; i < transform.childCount; i++)
        {            
            trees[i] = transform.GetChild(i).gameObject;
            iTween.Init(trees[i]);
        }
    }
    void Start()
    {
        SetRotationTween(UnityEngine.Random.Range(-20.0f, 20.0f));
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
        // Counts completions in the current round and resets when every tree has reported.
        done++;
        if(done == trees.Length)
        {
            done = 0;
            float baseAngle = UnityEngine.Random.Range(-9.0f, 9.0f);
            SetRotationTween(baseAngle);
            // Stored so the next round's durations scale with how far the trees will turn.
            oldAngle = baseAngle;
        }
    }
    void SetRotationTween(float baseAngle)
    {
        for(int i = 0; i < trees.Length; i++)
        {
            float b = baseAngle + UnityEngine.Random.Range(-3.0f, 3.0f);
            // The duration grows with the swing from the previous base: 2 s plus 3 s per 40
            // degrees; for example, oldAngle 0 and b 8 give 2.6 s.
            float t = 2.0f + 3.0f * (Mathf.Abs(oldAngle - b) / 40.0f);
            
            iTween.RotateTo(trees[i], iTween.Hash("rotation", new Vector3( 0.0f, b, 0.0f ),
                                                    "time", t,
                                                    "oncomplete", "OnRotateToComplete",
                                                    "oncompletetarget", gameObject,
                                                    "easetype", "easeInOutBack"));
        }
    }
    #endregion
}
