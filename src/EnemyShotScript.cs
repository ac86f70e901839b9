/*
 * Moves an enemy shot forward each frame at shotSpeed times the shared game time scale. It
 * deactivates the shot when a ray from the main camera through its position hits layerMask, or
 * when it leaves the x/z bounds. A player hit also takes 10 damage and spawns an explosion.
 */
using UnityEngine; 

public class EnemyShotScript : MonoBehaviour {

	private RaycastHit rayHit;
	public float shotSpeed;
	public GameObject explode;
	public LayerMask layerMask;
	private Transform _Transform;
	private float timeScale = 1;

	void Start () {
	
	}

	void Awake() {
		_Transform = gameObject.transform;

		gameObject.AddComponent<cityScript>();
	
	}
	
	void Update () {
		
		timeScale = CommonScript.Instance.gameTimeScale;
		
		// The ray goes from the camera through the shot's screen point, so it tests anything on
		// that line of sight, up to 100000 units.
		Ray AARay = Camera.main.ScreenPointToRay (Camera.main.WorldToScreenPoint (_Transform.position));
		
		if(Physics.Raycast(AARay, out rayHit, 100000, layerMask)) {
			PlayerScript ps = rayHit.collider.GetComponent<PlayerScript>();
			if (ps) { 
				ps.hit(10);
				CommonScript.Instance.addExplosion(rayHit.point, 1000, ExplosionType.SHOT); 
			}
			Destroy ();
		}
		
		
		if(_Transform.position.z < -5000 || _Transform.position.z > 10000 || _Transform.position.x < -10000 || _Transform.position.x > 10000 ) {
			Destroy ();
		}
		
		_Transform.Translate (0, 0, Time.deltaTime * timeScale * shotSpeed);
	
	}
	
	/// <summary>
	/// Only deactivates the object; it is not destroyed.
	/// </summary>
	void Destroy() {
		gameObject.SetActive(false);		
	}

}
