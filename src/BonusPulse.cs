/*
 * Makes a tk2dSprite pulse: it stays hidden until duration passes blinkDelay, then grows from
 * scale 0.2 to past 1.5 while fading out. The first four pulses run back to back, and after that
 * blinkDelay becomes 2.
 */
using UnityEngine;

public class BonusPulse : MonoBehaviour {

	private tk2dSprite sprite; 
	private CommonScript _cmn;
	private Color color;
	
	private int blinkCount;
	private float blinkDelay;
	private float duration;
	private float scale = 0.25f;
	
	void Awake () {
		_cmn = CommonScript.Instance;
		sprite = gameObject.GetComponent<tk2dSprite>();
	}
	
	void OnEnable () {
		blinkDelay = 0.2f;
		blinkCount = 0;
		blinkDelay = 0; duration = 0;
	}
	
	void OnDisable () {
		scale = 0.2f;

	}
	
	void Update () {
		duration += _cmn.scaledDelta;
		
		color = sprite.color;
		color.a = 0.0f;
		sprite.color = color;
		
		if (duration > blinkDelay) {
			scale += _cmn.scaledDelta;
			
			if (scale > 1.5f) {
				blinkCount ++;
				duration = 0;
				scale = 0.2f;
				
				if (blinkCount > 3) {
					blinkDelay = 2;
				}
			}
			
			// The first pulse (blinkCount 0) is drawn at twice the scale.
			sprite.scale = new Vector3 (scale * (blinkCount == 0 ? 2 : 1),scale * (blinkCount == 0 ? 2 : 1),1);
			
			color = sprite.color;
			// Alpha falls as scale grows: it is 0.85 at scale 0.2 and reaches 0 at 0.625.
			color.a = 1.0f - scale*2 + 0.25f;
			sprite.color = color;
		}
	}
}
