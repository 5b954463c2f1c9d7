/*
 * After OnClick, emits numParticles from each listed ParticleSystem whenever more than 0.2 seconds
 * have built up, for about one second.
 */
using UnityEngine;

public class TriggerParticles : MonoBehaviour {

	public ParticleSystem[] systems;
	public int numParticles = 0;
	private bool emitting = false;
	private float emissionTimer = 0.0f;
	
	private float timer = 0.0f;
	private float emissionTime = 1.0f;
	
	private float emit_every = 0.2f;
	
	/// <summary>
	/// A click during a burst restarts both timers, which extends the burst.
	/// </summary>
	void OnClick() {
		emitting = true;
		timer = 0.0f;
		emissionTimer = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (emitting) {
			
			// The end check runs before the timer advances, so emission stops on the frame after
			// the timer passes one second.
			if (timer > emissionTime) {
				timer = 0.0f;
				emitting = false;
			}
			
			timer += Time.deltaTime;
			emissionTimer += Time.deltaTime;
			if (emissionTimer > emit_every) {
				for (int i = 0; i < systems.Length; i++) {
					systems[i].Emit(numParticles);		
				}
				emissionTimer = 0.0f;
			}
		}
	}
}
