using UnityEngine;

// On the lift fan: shows where the fan's lift starts, one particle over its tile.
public class PushTrailEmitter : MonoBehaviour {
	
	public void GetTrail (GameObject tile) {
		ParticleEmitter emitter = GetComponent<ParticleEmitter>();
		
		if (emitter != null) {
			emitter.ClearParticles();
			emitter.Emit(tile.transform.position + new Vector3(0f, PushFanElementBehaviour.PUSH_HEIGHT, 0f), Vector3.zero, TrailEmitter.PARTICLE_SIZE, 0f, Color.white);
		}
	}
}
