using UnityEngine;

public class enemy_shadow : MonoBehaviour {
	private Transform _trnasofm;
	private Transform _enemy_trnasofm;
	
	private Quaternion _null_rot;
	
	// Use this for initialization
	void Start () {
		_trnasofm = transform;
		_enemy_trnasofm = _trnasofm.parent.transform;
		
		// The world rotation is captured once at 105 degrees about x. Each frame the shadow
		// follows only the parent's position and drops its rotation.
		_trnasofm.eulerAngles = new Vector3(105, 0, 0);
		_null_rot = _trnasofm.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		_trnasofm.position = _enemy_trnasofm.position;
		_trnasofm.rotation = _null_rot;
	}
}
