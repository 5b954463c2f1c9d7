/*
 * Spawns a limited run of ships from a hangar tile during gameplay and clears them when play
 * returns to puzzle mode. Time is counted in ticks of tickTime seconds. tickTimer tracks progress
 * through the current tick for GetTickProgress, while spawnTimer counts ticks and calls Spawn each
 * time it passes spawnTime. The hangar animation restarts ANIMATION_PREPLAY ticks before each
 * spawn. OnSwitchToPuzzle destroys the spawned ships and resets the counters so the next gameplay
 * run starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipSpawnBehaviour : BaseBehaviour
{
    /// <summary>
    /// Measured in ticks, not seconds: with spawnTime 4 the animation restarts once spawnTimer
    /// passes 3.6.
    /// </summary>
    private const float ANIMATION_PREPLAY = 0.4f;
    public AudioClip shipSpawnClip;

    /// <summary>
    /// Static, so it is shared by every spawner; it is set on the first spawn and never reset here.
    /// </summary>
    public static bool audioPlayed;

    private bool playAnimation;
    private Animation modelAnimation;

    public GameObject shipPrefab;
    private int direction;

    public Renderer rendererToColor;

    public Material hangarRedMaterial;
    public Material hangarBlueMaterial;
    public Material shipRedMaterial;
    public Material shipBlueMaterial;
    private TileInfo.ElementColor elementColor = TileInfo.ElementColor.Blue;

    private int shipsToSpawn = 5;

    private List<GameObject> spawnedShips;
    private bool spawnOnlyOne;
    private int shipsSpawned;
    private bool hasSpawnedOne;

    private float tickTimer = 0;
    private float tickTime = .75f;

    private float delay = 0;
    private float spawnTimer = 0;
    private float spawnTime = 4f;

    private bool rewindAnimationNextFrame;
    private bool stopAnimationNextFrame;

    void Start()
    {
        base.Start();
        modelAnimation = GetComponentInChildren<Animation>();
        spawnedShips = new List<GameObject>();

        GetStartSpawnTimerValue();
        spawnTimer = GetStartSpawnTimerValue();
    }

    protected override void UpdateGameplay()
    {
        if (tickTimer > tickTime)
        {
            tickTimer -= tickTime;
        }

        // playAnimation is set after each spawn and on switching to gameplay, so the animation
        // restarts at most once per spawn interval; Stop before Play makes it start from the
        // beginning.
        if (shipsSpawned < shipsToSpawn && playAnimation && spawnTimer > spawnTime - ANIMATION_PREPLAY)
        {
            modelAnimation.Stop();
            modelAnimation.Play();
            playAnimation = false;

        }

        // Subtracting instead of zeroing keeps the overshoot, so spawns stay on the tick grid
        // despite uneven frame times.
        if (spawnTimer > spawnTime)
        {
            Spawn();
            spawnTimer -= spawnTime;
        }

        tickTimer += Time.deltaTime;
        // Advances in ticks: with tickTime 0.75, one second of play adds about 1.33.
        spawnTimer += Time.deltaTime / tickTime;
    }

    protected override void UpdatePuzzle()
    {
        if (stopAnimationNextFrame)
        {
            modelAnimation.Stop();
            stopAnimationNextFrame = false;
        }

        // The rewind runs on the first puzzle frame and the stop on the frame after, so the model
        // is reset to the animation's start before playback halts.
        if(rewindAnimationNextFrame)
        {
            modelAnimation.Rewind();
            rewindAnimationNextFrame = false;
            stopAnimationNextFrame = true;
        }
    }

    private void Spawn()
    {
        // Spawns while under shipsToSpawn unless spawnOnlyOne is set, and the first ship after a
        // reset is spawned whatever either limit says.
        if ((shipsSpawned < shipsToSpawn && !spawnOnlyOne) || !hasSpawnedOne)
        {
            GameObject ship = (GameObject)Instantiate(shipPrefab, transform.position, Quaternion.identity);
            // The ship starts on this hangar's parent tile, heading toward the neighbour at index
            // direction.
            ship.GetComponent<MovementBehaviour>().SetStartTiles(transform.parent.gameObject, transform.parent.GetComponent<TilePropertiesBehaviour>().GetNeighbours()[direction]);
            ship.GetComponent<MovementBehaviour>().SetSpawnBehaviour(this);
            ship.GetComponent<MovementBehaviour>().SetElementColor(elementColor);

            Renderer[] shipRenderers = ship.GetComponentsInChildren<Renderer>();
            // Only the second renderer in the ship's children is recolored; a color other than
            // Blue or Red keeps the prefab's material.
            if (shipRenderers.Length > 1)
            {
                switch (elementColor)
                {
                    case TileInfo.ElementColor.Blue:
                        shipRenderers[1].material = shipBlueMaterial;
                        break;
                    case TileInfo.ElementColor.Red:
                        shipRenderers[1].material = shipRedMaterial;
                        break;
                }
            }

            // Only the first ship of each run emits particles.
            if (!hasSpawnedOne)
            {
                ship.GetComponent<MovementBehaviour>().emitParticles = true;
            }

            spawnedShips.Add(ship);
            // Parenting the ship to the spawner and listing it in spawnedShips lets
            // OnSwitchToPuzzle destroy it later.
            ship.transform.parent = transform;
            HUDFPS.ships++;
            hasSpawnedOne = true;
            shipsSpawned++;
            playAnimation = true;
            NGUITools.PlaySound(shipSpawnClip);

            if(!audioPlayed){
                audioPlayed = true;
            }

        }
    }

    public void SetDirection(int direction)
    {
        this.direction = direction;
    }

    public void SetElementColor(TileInfo.ElementColor elementColor)
    {
        this.elementColor = elementColor;
        
		switch(elementColor)
        {
			case TileInfo.ElementColor.Blue:
				rendererToColor.material = hangarBlueMaterial;
            break;
			case TileInfo.ElementColor.Red:
				rendererToColor.material = hangarRedMaterial;
            break;
        }
    }


    public override void OnSwitchToPuzzle()
    {
        Debug.Log("OnSwitchToPuzzle()");
        rewindAnimationNextFrame = true;
        spawnedShips.ForEach(ship =>
            {
                Destroy(ship);
            });
        tickTimer = 0;
        spawnTimer = GetStartSpawnTimerValue();
        hasSpawnedOne = false;
        shipsSpawned = 0;
    }

    public override void OnSwitchToGameplay()
    {
        Debug.Log("OnSwitchToGameplay()");
        playAnimation = true;
    }

    /// <summary>
    /// Fraction of the current tick that has elapsed, from 0 up to about 1.
    /// </summary>
    public float GetTickProgress()
    {
        return tickTimer / tickTime;
    }

    /// <summary>
    /// Share of one tick that this frame's deltaTime covers.
    /// </summary>
    public float GetDeltaTick()
    {
        return Time.deltaTime / tickTime;
    }

    /// <summary>
    /// spawnTime is in ticks, because spawnTimer advances by deltaTime / tickTime.
    /// </summary>
    public void SetTicksPerSpawn(int ticks)
    {
        Debug.Log("Setting ticks per spawn");
        spawnTime = ticks;
    }

    public void SetDelay(int time)
    {
        delay = time;
    }

    public void SetShipsToSpawn(int number)
    {
        shipsToSpawn = number;
    }

    private float GetStartSpawnTimerValue()
    {
        // Starts the timer just below spawnTime: with spawnTime 4 and delay 0 it is 3.9, so the
        // first ship comes 0.1 tick into gameplay; with delay 2 it is 1.9, so the first ship waits
        // 2.1 ticks.
        return (spawnTime - .1f) - delay;
    }

    #region Update

    new void Update ()
    {
        base.Update();
    }

    new void LateUpdate ()
    {
        base.LateUpdate();
    }

    #endregion
}
