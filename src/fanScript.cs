using UnityEngine;

public class fanScript : MonoBehaviour {
	
	Transform _transform;
	public float speed;
	
	// Use this for initialization
	void Start () {
		_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Scaled by gameTimeScale, so fans slow or stop with game time.
		_transform.Rotate(0,speed*Time.deltaTime*CommonScript.Instance.gameTimeScale,0);
	}
}
