/*
 * Turns itself off in Start, so it stays disabled after spawning.
 */
using UnityEngine;

public class FluffBehaviour : MonoBehaviour {
	
	void Start () {
		enabled = false;
	}
}
