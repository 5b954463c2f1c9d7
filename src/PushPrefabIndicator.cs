using UnityEngine;

// Marks an indicator of the lift fan prefab.
public class PushPrefabIndicator : MonoBehaviour {
}
