/*
 * When its renderer leaves every camera's view, destroys all of its parent's children, including
 * itself, and its own object.
 */
using UnityEngine;

public class DestroyWhenInvisible : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnBecameInvisible() {
		Destroy();
	}
	
	void Destroy () {
		
		if(transform.parent) {
			foreach(Transform child in transform.parent) {
				Destroy(child.gameObject);
			}
		}
		
		Destroy(gameObject);
		Destroy(this);
	}
}

public class DestroyWhenNoDebug : MonoBehaviour {
}
