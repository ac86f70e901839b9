using UnityEngine;

/// <summary>
/// Level marker: when the camera passes it, its settings go to the asteroid generator.
/// </summary>
public class AsteroidCheckpoint : MonoBehaviour {

	private CommonScript _cmn;
	private Transform _transform;
	
	public float speed = 10.0f;
	public float scale = 1.0f;
	public float delay = 1.0f;
	
	public float angle = 0;
	public float variance = 0;
	
	void Awake () 
	{
		_cmn = CommonScript.Instance;
		_transform = transform;
		_transform.FindChild("Cube").gameObject.SetActive (false);		// make cube invisible
	}
	
	void Update () 
	{
		// If in camera range (remove from scene)
		if (_transform.position.z < _cmn.camScript._Transform.position.z) 
		{
			// If there is a generator script - set parameters of it
			if (_cmn.asteroidGenerator != null)
			{
				// Copied once, since the checkpoint disables itself right after.
				_cmn.asteroidGenerator.angle = angle;
				_cmn.asteroidGenerator.speed = speed;
				_cmn.asteroidGenerator.scale = scale;
				// A delay of 0 switches the generator off.
				_cmn.asteroidGenerator.delay = delay;
				_cmn.asteroidGenerator.variance = variance;
			}
			
			// Remove from game
			gameObject.SetActive(false);
			
		}
	}
}
