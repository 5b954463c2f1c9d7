/*
 * Hides every child on wake, then after 0.6 s reactivates each one and slides it in from 50 units
 * to the left over a random 0.4 to 0.8 s, ignoring time scale.
 */
using UnityEngine;
using System.Collections;

public class ButtonsStartAnimation : MonoBehaviour {

	void Awake() {
		for (int i = 0; i < gameObject.transform.GetChildCount(); i++) {
			var child = gameObject.transform.GetChild(i).gameObject;
			child.SetActiveRecursively(false);
			iTween.Init(child);
		}
	}

	// Use this for initialization
	void Start () {
		StartCoroutine(WaitAndSetTween(0.6f));
	}

	IEnumerator WaitAndSetTween(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		for (int i = 0; i < gameObject.transform.GetChildCount(); i++) {
			var go = gameObject.transform.GetChild(i).gameObject;
			go.SetActiveRecursively(true);
			// MoveFrom jumps to the offset position and animates back to the child's current
			// position.
			iTween.MoveFrom(go, iTween.Hash("position", go.transform.position + new Vector3(-50.0f, 0.0f, 0.0f), "time", Random.Range(0.4f, 0.8f), "easetype", "easeOutBack", "ignoretimescale", true));
		}
	}
}
