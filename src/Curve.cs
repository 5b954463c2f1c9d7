using UnityEngine;

// A cubic Bézier curve: from p0 to p3, drawn towards p1 and p2.
public class Curve {
	public Vector3 p0;
	public Vector3 p1;
	public Vector3 p2;
	public Vector3 p3;
}
