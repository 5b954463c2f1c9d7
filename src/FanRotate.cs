/*
 * Defines empty Start and Update callbacks, so it adds no behaviour.
 */
using UnityEngine;

public class FanRotate : MonoBehaviour {
	
	void Start () {
	}
	
	void Update () {
	}
}
