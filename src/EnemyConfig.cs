using UnityEngine;

public class EnemyConfig : MonoBehaviour {

	public float mass;
	
	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// Mass is capped at 5, so the factor below stays at or above zero.
	/// </summary>
	void Awake(){
		if(mass > 5f){
			mass = 5f;		
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Mass 0 gives 40 degrees, mass 2.5 gives 20, mass 5 gives none.
	/// </summary>
	public float getMaxRandomAngle(){
		return (1f - mass / 5f) * 40f;
	}
	
	public float getMaxKnockRotation(){
		return (1f - mass / 5f) * 10f;
	}
}
