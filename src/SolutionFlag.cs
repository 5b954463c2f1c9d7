/*
 * Snaps its object down onto the first layer-9 surface below it, once at Start and once more in
 * the first LateUpdate, after which it disables itself.
 */
using UnityEngine;

public class SolutionFlag : MonoBehaviour {
	
	private Transform thisTransform;
	
	void Start() {
		
		thisTransform = transform;
		OnPlace();
		
	}
	
	public void OnPlace() {
		
		// The ray starts 10 units above the object and reaches 100 units, so surfaces more than 90
		// units below are missed.
		Ray r = new Ray(thisTransform.position + new Vector3(0, 10, 0), Vector3.down);
		RaycastHit hit;
		int layers = 1 << 9;
		
		if (Physics.Raycast(r, out hit, 100, layers)) {
			thisTransform.position = hit.point;
		}
		
	}
	
	void LateUpdate() {
		
		OnPlace();
		enabled = false;
		
	}
	
}
