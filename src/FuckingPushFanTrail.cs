/*
 * Draws a looping particle trail along the path a push fan sends movers. ConstructIndicator
 * samples that path tile by tile into positions and sizes the particle buffer. Update moves evenly
 * spaced, fading particles along those samples each frame, and Show and Hide toggle the particle
 * renderer. Update relies on the path and buffer that ConstructIndicator prepares.
 */
using UnityEngine;

public class FuckingPushFanTrail : MonoBehaviour {

	public const int TILE_SUBDIVISIONS = 10;
	public const float TIME_PER_TILE = 2.0f;
	public const float PARTICLES_PER_TILE = 3;
	public const int MAX_TILES = 8;
	public const float FADE_IN_TILESIZE = 0.9f;
	public const float FADE_OUT_TILESIZE = 0.1f;
	
	private float lifeTime = 1.0f;
	private Vector3[] positions;
	private int numPositions;
	private float fadeInTime;
	private float fadeOutTime;
	private float timer;
	private int numParticles;
	private ParticleSystem.Particle[] particles;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public void ConstructIndicator(GameObject lastTile, GameObject currentTile, int strength)
	{
		Debug.Log ("ConstructIndicator");
		// With these constants, fadeInTime is 1.8 s and fadeOutTime is 0.2 s.
		fadeInTime = (float)2.0f - (float)TIME_PER_TILE*FADE_OUT_TILESIZE;
		fadeOutTime = (float)TIME_PER_TILE*FADE_OUT_TILESIZE;
		
		// The sample buffer holds 8 tiles times 10 samples; it is allocated on the first call and
		// reused after that.
		if (positions == null)
		{
			positions = new Vector3[MAX_TILES * TILE_SUBDIVISIONS];
		}
		
		numPositions = 0;
		
		GameObject child;
		
		float height = 1f;
		float targetHeight = 2.5f;
		int keepStrength = strength;
		int tilesUsed = 0;
		
		Vector3 yOffset = new Vector3(0, 0.2f, 0);
		
		bool hitCeiling = false;
		
		// Walks straight on, away from lastTile. The path rises from height 1 to 2.5 over the
		// first tile and then stays level. After strength tiles, the first tile lower than 2
		// starts a descent to 1, and the walk stops after that tile.
		for (int i = 0; i < MAX_TILES; i++)
		{
			if (currentTile != null)
			{
				child = currentTile.GetComponent<InfluenceBehaviour>().GetOpposite (lastTile);
				
				if (i > keepStrength)
				{
					if (currentTile.GetComponent<TilePropertiesBehaviour>().GetHeight() < 2)
					{
						if (!hitCeiling)
						{
							targetHeight = 1f;
							hitCeiling = true;
						}
					}
				}
				
				Vector3 currentTP = currentTile.transform.position;
				Vector3 prevTP;
				// At the grid edge there is no next tile, so a point one tile further is
				// extrapolated as 2 * current - last.
				if (child != null)
				{
					prevTP = child.transform.position;
				}
				else
				{
					prevTP = currentTile.transform.position + (currentTile.transform.position - lastTile.transform.position);
				}
				
				Curve curve = Bezier.GetCurve (new Curve (), currentTile.GetComponent<InfluenceBehaviour>(), lastTile.transform.position, currentTile.transform.position, prevTP, true);
				// The control point heights are overwritten so that each tile's curve runs from
				// the current height to the target height.
				curve.p0.y = height;
				curve.p1.y = height;
				curve.p2.y = targetHeight;
				curve.p3.y = targetHeight;
				// When descending, both end control points collapse onto the tile centre.
				if(height > targetHeight)
				{
					curve.p2 = currentTP;
					curve.p3 = currentTP;
				}
				
				Vector3 step = Vector3.zero;
				// Level segments are sampled linearly from p0 to p3, and the others follow the
				// Bezier curve. Sample j of tile i lands at index i * 10 + j, lowered by 0.2.
				if (height == targetHeight)
				{
					for (int j = 0; j < TILE_SUBDIVISIONS; ++j)
					{
						float t = (float)j / (float)TILE_SUBDIVISIONS;
						step = (curve.p3 - curve.p0);
						positions[i * TILE_SUBDIVISIONS + j] = curve.p0 + (step) * t - yOffset;
						numPositions++;
					}	
				}
				else
				{
					for (int j = 0; j < TILE_SUBDIVISIONS; ++j)
					{
						float t = (float)j / (float)TILE_SUBDIVISIONS;
						positions[i * TILE_SUBDIVISIONS + j] = Bezier.CalculateBezierPoint(t, curve) - yOffset;
						numPositions++;
					}
				}
				
				tilesUsed++;
				
				if (targetHeight < height)
				{
					break;
				}
				
				height = targetHeight;
				
				lastTile = currentTile;
				currentTile = child;
			}
		}
		
		// Each tile adds 2 s to the loop and 3 particles: 4 tiles give an 8 s loop, 12 particles
		// and 40 samples.
		lifeTime = (float)TIME_PER_TILE*(float)tilesUsed;
		numParticles = Mathf.CeilToInt(tilesUsed * PARTICLES_PER_TILE);
		
		particles = new ParticleSystem.Particle[numParticles];
	}
	
	public void ShowIndicators ()
	{
		particleSystem.renderer.enabled = true;
	}
	
	public void HideIndicators ()
	{
		particleSystem.renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		timer += Time.deltaTime;
		
		// The timer wraps so the trail loops forever.
		if (timer > lifeTime)
		{
			timer -= lifeTime;
		}
		
		for (int i = 0; i < numParticles; i++)
		{
			Color newColor = Color.white;
			
			// Each particle is offset by i * lifeTime / numParticles, so the particles are spread
			// evenly along the loop.
			float particleTimer = ((lifeTime / numParticles) * i) + timer;
			
			if (particleTimer > 0)
			{
				particleTimer %= lifeTime;
				
				if (particleTimer < fadeInTime)
				{
					newColor.a = particleTimer / fadeInTime;
				}
				else if (particleTimer > fadeOutTime)
				{
					newColor.a = (lifeTime - particleTimer) / fadeOutTime;
				}
				else
				{
					newColor.a = 0;
				}
				
				// Maps time to a sample: with 40 samples over 8 s, particleTimer 3.1 gives index
				// 15.
				int positionIndex = Mathf.FloorToInt (((float)numPositions / lifeTime) * particleTimer);
				
				Vector3 nextPos = positions[positionIndex];
				Vector3 prevPos;
				
				if (positionIndex > 0)
				{
					prevPos = positions[positionIndex - 1];
				}
				else
				{
					// For the first sample, the previous point is extrapolated backwards from
					// sample 1.
					prevPos = positions[positionIndex] - (positions[positionIndex + 1] - positions[positionIndex]);
				}
				
				float d = lifeTime / numPositions;
				// The fraction through the current 0.2 s sample slot: 3.1 % 0.2 / 0.2 = 0.5, so
				// the particle sits halfway between samples 14 and 15.
				float t = particleTimer % d / d;
				particles[i].position = prevPos + (nextPos - prevPos) * t;
				particles[i].color = (Color32)newColor;
				particles[i].size = FADE_OUT_TILESIZE;
				
			}
		}
		
		// Replaces the system's particles with this frame's set.
		particleSystem.SetParticles(particles, numParticles);
	}
	
	void OnDrawGizmos ()
	{
		for (int i = 0; i < numPositions; i++)
		{
			// Alternates blue and red per tile so that tile boundaries are visible in the editor.
			if ((i / TILE_SUBDIVISIONS) % 2 == 0)
			{
				Gizmos.color = Color.blue;
			}
			else
			{
				Gizmos.color = Color.red;
			}
			
			Gizmos.DrawSphere (positions[i], 0.01f);
		}
	}
	
}
