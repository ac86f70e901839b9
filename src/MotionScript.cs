/*
 * Moves the object at a constant per-axis speed scaled by CommonScript's scaledDelta, but only
 * once startDelay seconds have passed since Start.
 */
using UnityEngine;
using System.Collections;

public class MotionScript : MonoBehaviour {

	public Vector3 speed;
	CommonScript _cmn;
	Transform _transform;

	public int startDelay = 0;

	bool allowUpdate = false;

	void Awake(){
		_cmn = CommonScript.Instance;
		_transform = transform;
	}


	// Use this for initialization
	void Start () {
		StartCoroutine(doStartDelay());
	
	}

	IEnumerator doStartDelay(){
		yield return new WaitForSeconds(startDelay);
		allowUpdate = true;

	}//doStartDelay

	// Update is called once per frame
	void Update () {

		if(allowUpdate){

			// Translate uses local axes, so the motion follows the object's rotation.
			_transform.Translate(
				speed.x* _cmn.scaledDelta, 
				speed.y* _cmn.scaledDelta, 
				speed.z* _cmn.scaledDelta
				);

		}
		
	}//update
}
