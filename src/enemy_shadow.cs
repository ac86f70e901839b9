using UnityEngine;

public class enemy_shadow : MonoBehaviour {
	private Transform _transform;
	private Transform _enemy_transform;
	
	private Quaternion _null_rot;
	
	// Use this for initialization
	void Start () {
		_transform = transform;
		_enemy_transform = _transform.parent.transform;
		
		// The world rotation is captured once at 105 degrees about x. Each frame the shadow
		// follows only the parent's position and drops its rotation.
		_transform.eulerAngles = new Vector3(105, 0, 0);
		_null_rot = _transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		_transform.position = _enemy_transform.position;
		_transform.rotation = _null_rot;
	}
}
