/*
 * Keeps this object at a fixed fraction of the way from a camera to a target point, measured once
 * at start and reapplied every late update.
 */
using UnityEngine;

public class KeepBetweenCameraAndPoint : MonoBehaviour {

	public Transform	sourceCamera;
	public Transform	targetPoint;
	
	public Vector3		direction;

	public float		factor;
	Vector3				relativeFactor;
		
	Transform			thisTransform;
	
	void Start() {
		thisTransform = transform;
		
		relativeFactor = Vector3.zero;
	  	Vector3 splitUpSpaceDif = Vector3.Scale(sourceCamera.position - targetPoint.position, direction);
	  	Vector3 splitUpPointDif = Vector3.Scale(sourceCamera.position - thisTransform.position, direction);
	  	// The object's camera distance over the target's, counting only axes kept by direction; 4
	  	// over 10 gives 0.4, overwriting any inspector value.
	  	factor = splitUpPointDif.magnitude / splitUpSpaceDif.magnitude;
	}
	
	void LateUpdate() {
	  	Vector3 spaceDif = sourceCamera.position - targetPoint.position;
		// Factor 0.4 places the object 60% of the way from target to camera.
		thisTransform.position = targetPoint.position + spaceDif * (1f - factor);
	}
	
	
	void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Gizmos.DrawCube(transform.position, new Vector3(1, 1, 1));
		
		Gizmos.color = Color.blue;
		Gizmos.DrawCube(targetPoint.position, new Vector3(3, 3, 3));
	}
}
