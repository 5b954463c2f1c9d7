using UnityEngine;

public class ShowWhenLite : MonoBehaviour 
{
    /// <summary>
    /// A set of GameObjects that should be shown
    /// </summary>
    public GameObject[] gameObjects;

    void Awake()
    {
        for (int i = 0; i < gameObjects.Length; i++)
        {
            gameObjects[i].SetActiveRecursively(true);
        }

        // All the work happens once in Awake, so the behaviour disables itself to skip per-frame
        // calls.
        enabled = false;
    }
}
