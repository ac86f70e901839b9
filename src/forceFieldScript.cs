using UnityEngine;

public class forceFieldScript : MonoBehaviour {
	
	Material mat;
	
	// set up material
	void Start () {
		mat = renderer.material;
	}
	
	// in update, rotate shield around object by just offsetting y source
	float off = 0.0f;
	void Update()
	{
		// Offset shrinks by 0.0005 every frame, so the spin speed follows frame rate.
		mat.SetFloat("_Offset",off -= 0.0005f);	
	}
}
