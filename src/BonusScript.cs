/*
 * Shrinks a bonus object away after removeFromScene is called, then destroys it along with its
 * children.
 */
using UnityEngine;

public class BonusScript : MonoBehaviour {

	private float removeTime = -9999f;
	
	public BonusScript(){
		
	}
	
	// Use this for initialization
	private void Start () {
		
	}
	
	// Update is called once per frame
	private void Update () {
		// -9999 means no removal is pending; removeFromScene replaces it with a countdown in
		// seconds.
		if(removeTime != -9999f){
			removeTime -= Time.deltaTime;
			// Eases scale toward zero each frame; at 60 fps a scale of 2 becomes about 1.93.
			float size = Mathf.Lerp(transform.localScale.x, 0f, 2*Time.deltaTime);
			transform.localScale = new Vector3(size, size, size);
			if(removeTime < 0){
				Destroy();
			}
		}
	}
	
	private void Destroy(){
		foreach(Transform child in transform){
			Destroy(child.gameObject);
		}
		Destroy(transform.gameObject);
		Destroy(this);
	}
	
	public void removeFromScene(float _time){
		// Removing the collider first stops further collisions while the object shrinks.
		Destroy(gameObject.collider);
		removeTime = _time;
		transform.localScale = new Vector3(2,2,2);
	}
}
