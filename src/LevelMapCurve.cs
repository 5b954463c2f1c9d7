/*
 * Serializable data for one map path segment: the two level points it joins and two control points
 * used to shape it.
 */
using UnityEngine;

[System.Serializable]
public class LevelMapCurve
{
    public LevelPoint   beginLevelPoint;
    public LevelPoint   endLevelPoint;

    public Vector3      beginControlPoint;
    public Vector3      endControlPoint;
}
