using UnityEngine;

public class enemyMotionScript : MonoBehaviour {
	
	private Transform tweenRefer;
	
	private Transform _Transform;

	private float lastYAngle = 0;
	
	// Use this for initialization
	void Start () {
		_Transform = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
		// This pins the local rotation every frame, whatever the parent does.
		_Transform.localEulerAngles = new Vector3(0, 180, 0);
	}
}
