using UnityEngine;

// Cubic Bézier curves: points and derivatives, and the curve a ship flies through a tile.
public class Bezier {
	
	public static Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3) {
		float u = 1f - t;
		return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
	}
	
	public static Vector3 CalculateBezierPoint(float t, Curve curve) {
		return CalculateBezierPoint(t, curve.p0, curve.p1, curve.p2, curve.p3);
	}
	
	public static Vector3 GetDerivate(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3) {
		float u = 1f - t;
		return 3f * u * u * (p1 - p0) + 6f * u * t * (p2 - p1) + 3f * t * t * (p3 - p2);
	}
	
	// The curve through the current tile: from the edge shared with the previous tile to the edge
	// shared with the next one, bending at the tile's centre (straight when not smooth).
	public static Curve GetCurve(Curve curve, InfluenceBehaviour influence, Vector3 previous, Vector3 current, Vector3 next, bool smooth) {
		curve.p0 = (previous + current) / 2f;
		curve.p3 = (current + next) / 2f;
		
		if (smooth) {
			curve.p1 = current;
			curve.p2 = current;
		}
		else {
			curve.p1 = curve.p0;
			curve.p2 = curve.p3;
		}
		
		return curve;
	}
}
