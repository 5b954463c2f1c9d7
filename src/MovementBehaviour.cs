using UnityEngine;
using System.Collections.Generic;

// An airship. It moves one tile per tick of its hangar's clock; on each tile the tile's influence
// (a fan, a lift fan, a whirlwind, a trigger, or nothing: straight on) tells where it goes next.
// Lift fans raise it above the mountains for a few tiles. It crashes into what it cannot pass:
// a mountain while low, a closed blockade, the grid's edge, another ship, an end point of the
// other colour; at an end point of its colour it lands.
public class MovementBehaviour : BaseBehaviour {
	
	public const float LOW_HEIGHT = GridBehavior.SPAWN_HEIGHT;
	public const float HIGH = 2.0f;
	
	public bool emitParticles = false;			// the first ship of a hangar leaves its trail
	
	private static List<MovementBehaviour> ships = new List<MovementBehaviour>();
	
	private GameObject previousTile;
	private GameObject currentTile;
	private GameObject nextTile;
	private ShipSpawnBehaviour spawnBehaviour;
	private TileInfo.ElementColor elementColor = TileInfo.ElementColor.Blue;
	
	private float targetHeight = LOW_HEIGHT;
	private float currentHeight = LOW_HEIGHT;
	private int keepHeightFor = 0;
	private float lastProgress;
	private bool finished = false;
	private bool arrived = false;
	
	void Awake () {
		ships.Add(this);
	}
	
	void OnDestroy () {
		ships.Remove(this);
		Resetter.RemoveOnSwitchListener(this);
	}
	
	public void SetStartTiles (GameObject spawnTile, GameObject firstTile) {
		previousTile = spawnTile;
		currentTile = spawnTile;
		nextTile = firstTile;
	}
	
	public void SetSpawnBehaviour (ShipSpawnBehaviour spawnBehaviour) {
		this.spawnBehaviour = spawnBehaviour;
		lastProgress = spawnBehaviour.GetTickProgress();
	}
	
	public void SetElementColor (TileInfo.ElementColor elementColor) {
		this.elementColor = elementColor;
	}
	
	public TileInfo.ElementColor GetColor () {
		return elementColor;
	}
	
	public float GetTargetHeight () {
		return targetHeight;
	}
	
	public float GetCurrentHeight () {
		return currentHeight;
	}
	
	public void SetTargetHeight (float height) {
		targetHeight = height;
	}
	
	public void SetKeepHeightFor (int tiles) {
		keepHeightFor = tiles;
	}
	
	protected override void UpdateGameplay () {
		if (finished)
			return;
		
		float progress = spawnBehaviour.GetTickProgress();
		if (progress < lastProgress) {
			ArriveAtNextTile();
			if (finished)
				return;
		}
		lastProgress = progress;
		
		float climb = (PushFanElementBehaviour.PUSH_HEIGHT - LOW_HEIGHT) * spawnBehaviour.GetDeltaTick();
		if (currentHeight < targetHeight)
			currentHeight = Mathf.Min(currentHeight + climb, targetHeight);
		else
			currentHeight = Mathf.Max(currentHeight - climb, targetHeight);
		
		Vector3 from = currentTile.transform.position;
		Vector3 to = (nextTile != null) ? nextTile.transform.position : from + (from - previousTile.transform.position);
		Vector3 position = from + (to - from) * Mathf.Clamp01(progress);
		position.y = currentHeight;
		transform.position = position;
		
		if ((to - from).sqrMagnitude > 0f)
			transform.rotation = Quaternion.LookRotation(to - from);
	}
	
	private void ArriveAtNextTile () {
		previousTile = currentTile;
		currentTile = nextTile;
		
		if (currentTile == null) {
			Crash("off the grid");
			return;
		}
		
		TilePropertiesBehaviour properties = currentTile.GetComponent<TilePropertiesBehaviour>();
		bool low = targetHeight < HIGH;
		
		if (low && properties.GetHeight() >= HIGH) {
			Crash("into a mountain");
			return;
		}
		
		BlockadeBehaviour blockade = currentTile.GetComponentInChildren<BlockadeBehaviour>();
		if (low && blockade != null && blockade.GetComponentInChildren<BoxCollider>().enabled) {
			Crash("into a blockade");
			return;
		}
		
		if (low && properties.IsEndpoint()) {
			if (properties.GetElementColor() == elementColor) {
				Debug.Log("Ship arrived");
				currentTile.GetComponentInChildren<EndpointBehaviour>().ShipArrived();
				Finish();
			}
			else {
				Crash("into an end point of the other colour");
			}
			return;
		}
		
		// A lifted ship keeps its height for the fan's strength, then comes down on the first tile
		// lower than a mountain (as the lift fan's trail shows).
		if (keepHeightFor > 0)
			keepHeightFor--;
		else if (!low && properties.GetHeight() < HIGH)
			targetHeight = LOW_HEIGHT;
		
		if (emitParticles)
			TrailEmitterGroup.Emit(currentTile.transform.position + new Vector3(0f, targetHeight, 0f), elementColor);
		
		nextTile = currentTile.GetComponent<InfluenceBehaviour>().GetLogicalNext(this, previousTile);
		arrived = true;
	}
	
	// Ships meet once all have moved this frame: on one tile at one height, or having swapped tiles.
	protected override void LateUpdateGameplay () {
		if (finished || !arrived)
			return;
		arrived = false;
		
		foreach (MovementBehaviour other in ships.ToArray()) {
			if (other != this && !other.finished && (other.currentHeight < HIGH) == (currentHeight < HIGH)
					&& (other.currentTile == currentTile || (other.currentTile == previousTile && other.previousTile == currentTile))) {
				other.Crash("into another ship");
				Crash("into another ship");
				return;
			}
		}
	}
	
	private void Crash (string reason) {
		Debug.Log("Ship crashed " + reason);
		Tutorial.ShipCrashed();
		
		if (!Tutorial.IsCrashMessageDisabled()) {
			CameraController cameraController = (CameraController)FindObjectOfType(typeof(CameraController));
			if (cameraController != null)
				cameraController.ShowCrashMessage();
		}
		
		Finish();
	}
	
	private void Finish () {
		finished = true;
		HUDFPS.ships--;
		Destroy(gameObject);
	}
}
