using UnityEngine;

public class ShieldOffsetScroll : MonoBehaviour {
	
	public GameObject iShield;
	public float iSpeed;
	private Material mMaterial;
	private float mTime;
	
	// Use this for initialization
	void Start () {
		// Reading renderer.material gives this renderer its own material instance, so the offset
		// changes only this shield.
		mMaterial = iShield.renderer.material;
		mTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// iSpeed is offset cycles per second; 0 freezes the effect.
		mTime += Time.deltaTime * iSpeed;
		// Repeat keeps the offset in [0,1); for example, 2.3 becomes 0.3.
		mMaterial.SetFloat( "_Offset", Mathf.Repeat( mTime, 1 ) );
	}	
}
