/*
 * Moves an indicator forward along its local z at speed units per second, fades its alpha out over
 * the last distanceToFade units before distanceToGo, then hides it and restarts it after timeOut
 * seconds. The movement runs only in UpdatePuzzle. Switching to puzzle mode restarts it, and
 * switching to gameplay hides it.
 */
using UnityEngine;

public class SpawnIndicator : BaseBehaviour {
	
	private Transform thisTransform;
	
	public Transform shipSpawn;

	public float distanceToGo = 1;
	public float distanceToFade = 0.4f;
	
	private Vector3 startLocalPosition;
	
	private Material indicatorMaterial;
	
	public float speed = 1;
	
	private float timer;
	public float timeOut = 1;
	
	private MeshRenderer indicatorRenderer;
	
	protected override void Start() {
		
		base.Start();
		
		thisTransform = transform;
		// World height is pinned to 0.07 before the start position is recorded, so every restart
		// returns to that height.
		thisTransform.position = new Vector3(thisTransform.position.x, 0.07f, thisTransform.position.z);
		
		startLocalPosition = thisTransform.localPosition;
		
		// this is a shared material, but it doesn't matter
		indicatorMaterial = GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// Rotation is copied from the parent so that local z, the direction of travel, lines up
		// with the parent.
		thisTransform.rotation = thisTransform.parent.rotation;
		
		indicatorRenderer = GetComponentInChildren<MeshRenderer>();
		
		Restart();
		
	}
	
	protected override void UpdatePuzzle() {
		
		thisTransform.localPosition += new Vector3(0, 0, speed * Time.deltaTime);
		
		// Compares world positions, turning the stored local start point through the parent, so
		// the distance stays right if the parent moves.
		float distanceWalked = Vector3.Distance(thisTransform.position, thisTransform.parent.TransformPoint(startLocalPosition));
		
		if (distanceWalked > distanceToGo) {
			
			// This timer only runs once the indicator is past distanceToGo, so the pause before a
			// restart is timeOut seconds counted from reaching the end.
			timer += Time.deltaTime;
			
			if (indicatorRenderer.enabled) {
				indicatorRenderer.enabled = false;
			}
			
			if (timer > timeOut) {
				Restart();
			}
			
		}
		
		if (distanceWalked < distanceToGo && distanceWalked > distanceToGo - distanceToFade) {
			// With distanceToGo 1 and distanceToFade 0.4, after walking 0.8 units fadeValue is
			// (0.8 - 0.6) / 0.4 = 0.5, which gives alpha 0.5. Before 0.6 units the alpha is left
			// as Restart set it.
			float fadeValue = (distanceWalked - (distanceToGo - distanceToFade)) / distanceToFade;
			indicatorMaterial.color = new Color(indicatorMaterial.color.r, indicatorMaterial.color.g, indicatorMaterial.color.b, 1 - fadeValue);
		}
		
	}
	
	private void Restart() {
		// Resets position, full alpha, timer and visibility together, so a new run always starts
		// from the same state.
		thisTransform.localPosition = startLocalPosition;
		indicatorMaterial.color = new Color(indicatorMaterial.color.r, indicatorMaterial.color.g, indicatorMaterial.color.b, 1.0f);
		timer = 0.0f;
		indicatorRenderer.enabled = true;
	}
	
	public override void OnSwitchToPuzzle() {
		Restart();
	}
	
	public override void OnSwitchToGameplay()
	{
		indicatorRenderer.enabled = false;
	}
	
	protected override void Update ()
	{
		base.Update ();
	}
	
}
