/*
 * Plays the "shotExplosion" animation each time the object is enabled, then deactivates the object
 * once that animation stops, so it can be enabled again.
 */
using UnityEngine;

public class ShotExplosion : MonoBehaviour {
    
	tk2dSpriteAnimator sprite;
    
	void Start() {
		sprite = gameObject.GetComponent<tk2dSpriteAnimator>();

    }
    
	void Awake() {
		sprite = gameObject.GetComponent<tk2dSpriteAnimator>();
	}
	
	void OnEnable() {
        if (sprite) 
			sprite.Play("shotExplosion");
    }
    void Update()
    {
        
		if ((sprite)&&(!sprite.IsPlaying("shotExplosion")))
            this.gameObject.SetActive(false);
    }
}
