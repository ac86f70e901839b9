using UnityEngine;
using System.Collections;

/// <summary>
/// Background field: spawns a small pooled asteroid every 0.2 seconds across a fixed strip 40000
/// wide.
/// </summary>
public class AsteroidParallaxGenerator : MonoBehaviour {
	
	private CommonScript _cmn;
	private Pool _pool;
	private Transform _transform, addTransform;
	private float emitterCenter, emitterRange;
	private Vector3 defaultPosition;
	
	void Awake () 
	{
		Destroy(gameObject.GetComponent<MeshRenderer>());	// remove mesh and material renderer (convert into empty game object)
		Destroy(gameObject.GetComponent<MeshFilter>());
		
		_transform = transform;
		_cmn = CommonScript.Instance ;
		_pool = Pool.Instance;
		// Kept because each spawn overwrites this transform; y and z are rebuilt from it.
		defaultPosition = _transform.position;
		StartCoroutine(GenerateAsteroids());
	}
	
	void Update () 
	{
		
	}
	
	IEnumerator GenerateAsteroids() {
		while (true) {
			// WaitForSeconds runs on scaled time, so spawning stops while timeScale is 0.
			yield return new WaitForSeconds (0.2f);
			// Do not generate if in level dialog
			if (!_cmn.dialog) {
				// Setup parameters
				emitterCenter = 0;
				emitterRange = 20000;
				addTransform = _transform;
				addTransform.position = new Vector3 (Random.Range (emitterCenter - emitterRange, emitterCenter + emitterRange), //random x position from whole range
					defaultPosition.y + Random.Range (0f, 2000f), // random y position from ~(y) to ~(y+2000)
					defaultPosition.z);				// same deafult z position which is above the player
				
				// Add asteroid from pool
				_pool.addSmallAsteroidFromPool (addTransform,
					Random.Range (-20f, 20f), 	// random angle from -20 to 20
					Random.Range (2f, 6f),  		// random speed from 2 to 6
					Random.Range (1f, 4f));		// random scale from 1 to 4
			}
		}
	}
}
