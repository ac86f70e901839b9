using UnityEngine;

public class AsteroidLow : MonoBehaviour {
	
	private MotionScript motionScript;
	private Transform _transform;
	
	void Awake () {
		motionScript = transform.parent.GetComponent <MotionScript>();
		_transform = transform;
	}
	
	void Update () 
	{
		// if object out of camera range, disable it
		if (_transform.position.z < -18000) 
		{
			_transform.parent.gameObject.SetActive(false);
		}
	}
	
	// Set parameters
	public void setValues(float speed) 
	{
		// Scaled by 1000 and negated along z; speed 3 becomes -3000.
		motionScript.speed.z = - speed * 1000;
	}
}
