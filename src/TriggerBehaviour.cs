/*
 * Acts as a colored switch on a tile. When a ship passes through and the switch's color is None or
 * matches the ship's, it triggers every registered blockade, and the ship leaves by the tile
 * opposite the one it came from. At Start it hands itself to its parent tile's InfluenceBehaviour.
 * The press animation and sound play once per gameplay run, reset by OnSwitchToGameplay, and
 * switching to puzzle mode plays the idle animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerBehaviour : PuzzleElementBehaviour
{
    private Animation modelAnimation;
    private bool animationHasPlayed;
    private bool stopAnimationNextFrame;

    protected List<BlockadeBehaviour> blockades;

    public Material redMaterial;
    public Material blueMaterial;

    private TileInfo.ElementColor elementColor;

    public AudioClip switchFenceClip;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        // Disabled so Unity does not call its Update and LateUpdate each frame; its work happens
        // in the calls it receives.
        enabled = false;
        modelAnimation = GetComponentInChildren<Animation>();
        AttachToInfluence();
    }

    /// <summary>
    /// Creates the list on the first blockade added.
    /// </summary>
    public void AddBlockade(BlockadeBehaviour blockade)
    {
        if(blockades == null)
        {
            blockades = new List<BlockadeBehaviour>();
        }

        blockades.Add(blockade);
    }

    public override GameObject GetLogicalNext(MovementBehaviour movementBehaviour, InfluenceBehaviour influenceBehaviour, GameObject fromTile)
    {
        Debug.Log("Trigger hit, triggering " + blockades.Count + " blockades");
		
		// The color test does not depend on i, so a matching ship triggers every blockade; with no
		// blockades the body never runs, so neither the animation nor the sound plays.
		for (int i = 0, count = blockades.Count; i < count; i++)
		{
        	if(elementColor == TileInfo.ElementColor.None || movementBehaviour.GetColor() == elementColor)
        	{
            	blockades[i].Trigger();
				// Limits the press animation and sound to the first matching ship of a gameplay
				// run.
				if(!animationHasPlayed)
            	{
            		modelAnimation.Play("trigger_down");
            		animationHasPlayed = true;
                    NGUITools.PlaySound(switchFenceClip);
            	}
			}
        }
        // The exit is always the tile opposite the entry, whether or not the colors matched.
        return influenceBehaviour.GetOpposite(fromTile);
    }

    #region Abstract Implementations

    public override void AttachToInfluence()
    {
        Debug.Log("TriggerBehaviour AttachToInfluence()");
        GameObject tile = transform.parent.gameObject;
        tile.GetComponent<InfluenceBehaviour>().AttachBehaviour(this);
    }


    #region Puzzle
    protected override void UpdatePuzzle() { }
    protected override void UpdateGameplay() { }
    protected override void LateUpdatePuzzle() { }
    protected override void LateUpdateGameplay() { }
    #endregion

    #region Update

    protected override void Update()
    {
        base.Update();
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
    }

    #endregion

    public override void OnSwitchToPuzzle()
    {
        modelAnimation.Play("trigger_idle");
    }

    public override void OnSwitchToGameplay()
    {
        animationHasPlayed = false;
    }

    #endregion

    public TileInfo.ElementColor GetColor()
    {
        return elementColor;
    }

    public void SetElementColor(TileInfo.ElementColor elementColor)
    {
        this.elementColor = elementColor;
        // A color of None leaves the current material unchanged.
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
