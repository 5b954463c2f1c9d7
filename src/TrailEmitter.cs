/*
 * Buffers up to 512 positions passed to Emit. On switching to puzzle mode, it spawns a non-moving
 * white particle at each position through the legacy ParticleEmitter. Switching to gameplay clears
 * the particles and empties the buffer.
 */
using UnityEngine;

public class TrailEmitter : BaseBehaviour {
	
	public const float EMIT_EVERY = 0.3f;
	
	private const int MAX_PARTICLES = 512;
	
	public const float PARTICLE_SIZE = 0.15f;
	
	private ParticleEmitter emitter;
	
	private Vector3[] particlePositions;
	private int currentI;

	public TileInfo.ElementColor elementColor;
	
	protected override void Start () {
		base.Start();
		
		emitter = GetComponent<ParticleEmitter>();
		
		particlePositions = new Vector3[MAX_PARTICLES];
		
		enabled = false;
			
	}
	
	public void Emit(Vector3 position) {
		 
		// Positions after the 512th are dropped, with only a log message.
		if (currentI < MAX_PARTICLES) {
			particlePositions[currentI] = position;
			currentI++;
		}
		else {
			Debug.Log("Too many particles to emit!");
		}
		
	}
	
	private void EmitAll() {
		
		if (emitter != null) {
			// Replays every buffered position without clearing the buffer, so the same trail can
			// be shown again after each switch.
			for (int i = 0; i < currentI; i++) {
				emitter.Emit(particlePositions[i],
					Vector3.zero,
					PARTICLE_SIZE,
					0.0f, // never expire
					Color.white);
			}
		}
		
	}
	
	private void Cleanup() {
		
		if (emitter != null) {
			emitter.ClearParticles();
			// The count is only reset when an emitter exists, so without one the buffer keeps
			// filling until it is full.
			currentI = 0;
		}
		
	}
	
	public override void OnSwitchToPuzzle ()
	{
		EmitAll();
	}
	
	public override void OnSwitchToGameplay ()
	{
		Cleanup();
	}
	
}
