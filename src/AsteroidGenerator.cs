using UnityEngine;

/// <summary>
/// Spawns pooled asteroids on a timer; its parameters come from the last checkpoint passed.
/// </summary>
public class AsteroidGenerator : MonoBehaviour {
	
	private Pool _pool;
	private CommonScript _cmn;
	private Transform _transform, addTransform;
	private Vector3 _position;
	
	// Behavior Parameters
	[HideInInspector] public float delay = 0.0f;
	[HideInInspector] public float angle = 0.0f;
	[HideInInspector] public float speed = 0.0f;
	[HideInInspector] public float variance = 0.0f;
	[HideInInspector] public float scale = 1.0f;
	
	// Behavior variables
	private float time = 0;
	private float emitterCenter = 0;							// represents meter position of emitter on background track
	private float emitterRange;								// how far emitter spawns asteroids from central position
	
	void Awake () 
	{
		_transform = transform;
		_position = _transform.position;
		_cmn = CommonScript.Instance;
		_pool = Pool.Instance;
	}
	
	void Update () 
	{
		// Set generator ON only if some delay parameter set
		if (delay > 0) 
		{
			// Example: angle 2 gives center 400 and range 5200, so spawn x lies between -4800 and
			// 5600.
			emitterCenter = angle *200;			// calculate emitter center based on angle
			emitterRange = 5000 + angle*100;    // calculate emitter range based on angle
			
			// Add delta time to current time
			time += _cmn.scaledDelta;
			
			// If we got more time than delay
			if (time >= delay) 
			{
				// Do not generate if in level dialog
				if (!_cmn.dialog) 
				{
					// Remove delay amounf from time (for more precision)
					time -= delay;
					
					// Setup parameters
					addTransform = _transform;
					// addTransform is the generator's own transform, so this moves the generator
					// itself and only x changes. Variance is a percentage: 20 scales angle, speed
					// and scale by 0.8 to 1.2.
					addTransform.position = new Vector3(Random.Range(emitterCenter - emitterRange,emitterCenter + emitterRange),addTransform.position.y,addTransform.position.z); // Assign random (around center) position to new asteroid
					
					// Add asteroid from pool
					_pool.addAsteroidFromPool(addTransform,
						 					  angle * (Random.Range(100-variance,100+variance)/100.0f), 		// angle in range from angle - variance, to angle + variance, 
						 					  speed * (Random.Range(100-variance,100+variance)/100.0f),  		// speed in range from speed - variance, to speed + variance
						 					  scale * (Random.Range(100-variance,100+variance)/100.0f));		// scale in range from scale - variance, to scale + variance
				}
			}
		}
	}
}
