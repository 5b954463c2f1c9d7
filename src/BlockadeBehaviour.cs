/*
 * A blockade whose collider blocks until it is triggered. Trigger plays its animation once and
 * turns the collider off, and switching back to gameplay re-arms both. Switching to puzzle mode
 * returns the model to its first frame, and SetElementColor picks its material.
 */
using UnityEngine;

public class BlockadeBehaviour : PuzzleElementBehaviour {
	
	public Material redMaterial;
	public Material blueMaterial;
	
	private Animation modelAnimation;
	
	private bool animationHasPlayed;
	private bool stopAnimationNextFrame;
	
	private BoxCollider boxCollider;
	
	private TileInfo.ElementColor elementColor;
	
	protected override void Start () {
		base.Start();
		
		enabled = true;
		
		modelAnimation = GetComponentInChildren<Animation>();
		boxCollider = GetComponentInChildren<BoxCollider>();
	}
	
	public void Trigger ()
	{
		// animationHasPlayed stops repeated triggers in one gameplay run from restarting the
		// animation; OnSwitchToGameplay clears it.
		if (!animationHasPlayed)
		{
			modelAnimation.Play();
			animationHasPlayed = true;
		}
		
		boxCollider.enabled = false;
	}
	
	protected override void UpdatePuzzle ()
	{
	}
	
	protected override void UpdateGameplay ()
	{
	}
	
	protected override void LateUpdatePuzzle ()
	{
		if (stopAnimationNextFrame)
		{
			modelAnimation.Stop();
			stopAnimationNextFrame = false;
		}
	}
	
	protected override void LateUpdateGameplay ()
	{
	}
	
	protected override void Update ()
	{
		base.Update ();
	}
	
	protected override void LateUpdate ()
	{
		base.LateUpdate ();
	}
	
	public override void OnSwitchToPuzzle()
	{
		// Rewinds if the clip is mid-play, otherwise starts it, so the clip is at its start either
		// way; LateUpdatePuzzle then stops it on the next frame, leaving the model in its opening
		// pose.
		if (modelAnimation.IsPlaying(modelAnimation.clip.name))
		{
			modelAnimation.Rewind();
		}
		else
		{
			modelAnimation.Play();
		}
		
		stopAnimationNextFrame = true;
	}
	
	public override void OnSwitchToGameplay()
	{
		animationHasPlayed = false;
		boxCollider.enabled = true;
	}
	
	public TileInfo.ElementColor GetColor ()
	{
		return elementColor;
	}
	
	public void SetElementColor (TileInfo.ElementColor elementColor)
	{
		this.elementColor = elementColor;
		
		// Colours other than Blue and Red leave the current material unchanged.
		switch (elementColor)
		{
		case TileInfo.ElementColor.Blue:
			GetComponentInChildren<Renderer>().material = blueMaterial;
			break;
		case TileInfo.ElementColor.Red:
			GetComponentInChildren<Renderer>().material = redMaterial;
			break;
		}
	}
}
