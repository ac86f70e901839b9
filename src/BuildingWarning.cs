/*
 * Every interval seconds the tint alpha of lightMaterial snaps back to 1, and then fades toward 0
 * each frame, which makes the light flash on a fixed rhythm.
 */
using UnityEngine;

public class BuildingWarning : MonoBehaviour {
	public Material lightMaterial; 
	private float intervalCounter;
	private float alpha=1;
	public float interval = 1;
	// Use this for initialization
	void Start () {
	
	}
	void Awake(){
	
	
	}
	void Update () {
		intervalCounter += Time.deltaTime;
		if (intervalCounter >= interval) {
			alpha = 1;
			// Subtracting the interval keeps any leftover time, so the flashes don't drift.
			intervalCounter -= interval;
		}
		
		alpha = Mathf.Lerp (alpha, 0, 2 * Time.deltaTime);
		Color tempColor = lightMaterial.GetColor ("_TintColor");
		tempColor.a = alpha;
		lightMaterial.SetColor("_TintColor",tempColor);
	}
}
