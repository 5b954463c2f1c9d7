/*
 * Holds a set of dot prefabs and hands out one picked at random.
 */
using UnityEngine;

public class LevelMapDotPrefabHolder : MonoBehaviour
{
    public GameObject[] dotPrefabs;

    //-------------------------------------------------------------------------
    #region FUNCTIONS

    public GameObject GetDotPrefab()
    {
        // The integer Range excludes its maximum, so every index is reachable; an empty array
        // makes the indexing throw.
        return dotPrefabs[UnityEngine.Random.Range(0, dotPrefabs.Length)];
    }
    #endregion
}
