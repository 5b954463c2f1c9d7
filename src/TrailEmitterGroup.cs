/*
 * Sorts child TrailEmitters at Awake into two statics, red and everything else as blue, so the
 * static Emit can route a position by color without a reference to this object.
 */
using UnityEngine;

public class TrailEmitterGroup : MonoBehaviour {
	
	public static TrailEmitter redEmitter;
	public static TrailEmitter blueEmitter;
	
	void Awake() {
		
		TrailEmitter[] emitters = GetComponentsInChildren<TrailEmitter>();
		
		for (int i = 0; i < emitters.Length; i++) {
			if (emitters[i].elementColor == TileInfo.ElementColor.Red) {
				redEmitter = emitters[i];
			}
			else {
				// Every non-red emitter overwrites blueEmitter, so when there are several, the
				// last one found is kept.
				blueEmitter = emitters[i];
			}
		}
		
	}
	
	public static void Emit(Vector3 position, TileInfo.ElementColor color) {
		
		( (color == TileInfo.ElementColor.Red) ? redEmitter : blueEmitter ).Emit(position);
		
	}
	
}
