/*
 * When the camera comes within activeDistance along z, it sets the shared speed to zero, starts
 * the boss's ActivateCenter coroutine a second later, then plays every child's animation after
 * another second.
 */
using UnityEngine;
using System.Collections;

public class BossPit : MonoBehaviour {

	private CommonScript _cmn;
	private GameObject[] hinges;
	private float activeDistance = 10000;
	private bool active;
	private Transform _transform;
	
	public GameObject boss;
	
	// Use this for initialization
	void Awake () {
		active = false;
		_cmn = CommonScript.Instance;
		_transform = transform;
		// Children are cached once here, so children added later are not animated.
		hinges = new GameObject[transform.childCount];
		int i = 0;
		foreach(Transform child in transform){
			hinges[i] = child.gameObject;
			i++;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!active){
			if(Mathf.Abs(_transform.position.z - _cmn.camScript._Transform.position.z) <= activeDistance){
				StartCoroutine(ActivatePit());
			}
		}
	}
	
	IEnumerator ActivatePit() {
		// Setting this before yielding stops Update from starting the coroutine again on later
		// frames.
		active = true;
		CommonScript.Instance.setSpeed(0f);
		yield return new WaitForSeconds(1);
		boss.GetComponent<BossScript>().StartCoroutine("ActivateCenter");
		yield return new WaitForSeconds(1);
		for(int i=0;i<hinges.Length;i++){
			hinges[i].animation.Play();
		}
		
	}
}
