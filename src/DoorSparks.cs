/*
 * Plays a short burst of sparks from this object's particle emitter whenever the object is
 * enabled, turning emission on for 0.4 seconds.
 */
using UnityEngine; 
using System.Collections;

public class DoorSparks : MonoBehaviour {
 
	private ParticleEmitter sparks;
 
 
	void Start () {		
		sparks = gameObject.GetComponent<ParticleEmitter>();
	}
	
	void OnEnable () {
		StartCoroutine("Emit");
	}

	void Update () {
	}

	IEnumerator Emit() {
		// OnEnable can run before Start, so the emitter may not be cached yet and is looked up
		// here.
		if(sparks){
			sparks.emit = true;
			yield return new WaitForSeconds (0.4f);
			sparks.emit = false;
		}
		else{
			sparks = gameObject.GetComponent<ParticleEmitter>();
			sparks.emit = true;
			yield return new WaitForSeconds (0.4f);
			sparks.emit = false;
		}
	}
	
}
