/*
 * A coloured goal that counts arriving ships. ShipArrived increments shipsReceived, plays a sound
 * and emits one particle, and the count is reset whenever gameplay starts. It also stores a
 * direction and a colour for callers to read back.
 */
using UnityEngine;

public class EndpointBehaviour : BaseBehaviour {
	
	public Material endpointRedMaterial;
	public Material endpointBlueMaterial;
	
	public Renderer rendererToColor;
	
	public AudioClip shipArrivedClip;
	
	public int shipsReceived;
	
	public new ParticleSystem particleSystem;
	
	private int direction;
	
	private TileInfo.ElementColor elementColor;
	
	protected override void Start () {
		base.Start();
		
		// Turning the component off only stops Unity's per-frame callbacks; ShipArrived and the
		// setters still work when called.
		enabled = false;
	}
	
	public override void OnSwitchToGameplay()
	{
		shipsReceived = 0;
	}
	
	protected override void UpdatePuzzle ()
	{
	}
	
	protected override void UpdateGameplay ()
	{
	}
	
	protected override void LateUpdatePuzzle ()
	{
	}
	
	protected override void LateUpdateGameplay ()
	{
	}
	
	public void ShipArrived ()
	{
		shipsReceived++;
		NGUITools.PlaySound(shipArrivedClip);
		particleSystem.Emit(1);
	}
	
	public void SetDirection (int direction)
	{
		this.direction = direction;
	}
	
	public int GetDirection ()
	{
		return direction;
	}
	
	protected override void Update ()
	{
		base.Update ();
	}
	
	protected override void LateUpdate ()
	{
		base.LateUpdate ();
	}
	
	public TileInfo.ElementColor GetElementColor ()
	{
		return elementColor;
	}
	
	public void SetElementColor (TileInfo.ElementColor elementColor)
	{
		this.elementColor = elementColor;
		
		// Colours other than Blue and Red keep the current material.
		switch (elementColor)
		{
		case TileInfo.ElementColor.Blue:
			rendererToColor.material = endpointBlueMaterial;
			break;
		case TileInfo.ElementColor.Red:
			rendererToColor.material = endpointRedMaterial;
			break;
		}
	}
}
