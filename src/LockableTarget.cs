/*
 * Registers this object with TargetManager on its first enable and keeps the returned ID, so later
 * enables reactivate the same entry and disables deactivate it.
 */
using UnityEngine;

public class LockableTarget : MonoBehaviour {
	public int priority = 1;
	int targetID = -1;
	Transform _transform;
	TargetManager _manager;
	// Use this for initialization
	void Start () {
	
	}

	void Awake(){
		_transform = transform;
		_manager = TargetManager.Instance;
	}

	void OnEnable(){

		if(targetID == -1){
			
			targetID=_manager.registerTarget(_transform, priority);
		}else{
			_manager.reactivateTarget(targetID);
		}
	}

	void OnDisable(){

		_manager.deactivateTarget(targetID);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
