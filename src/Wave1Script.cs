/*
 * Moves this object along its local -z each frame at the shared speed. After any collider enters
 * its trigger, it spawns the enemy prefab at the spawn point each time the accumulated frame time
 * exceeds INTERVAL. After WAVE_COUNT spawns it destroys its children and itself.
 */
using UnityEngine;

public class Wave1Script : MonoBehaviour {

	public GameObject waveEnemyObject;
	public GameObject spawnPoint;
	private bool generate = false;
	public int WAVE_COUNT;
	public float INTERVAL;
	private int generatedObjects = 0;
	private float deltaTime = 0.0f;
	private float lastTime = 0.0f;
	
	void Start () {

	}
	
	void OnTriggerEnter(Collider other) {
		generate = true;		
	}
	
	void generateWave() {
		 deltaTime += Time.deltaTime;
      	if (deltaTime > INTERVAL )
      	{
			Instantiate(waveEnemyObject, spawnPoint.transform.position, Quaternion.identity);
			// Resetting to zero drops the time past INTERVAL, so spawns are at least INTERVAL
			// apart.
			deltaTime = 0.0f;
			generatedObjects ++;
			if( generatedObjects >= WAVE_COUNT ) {
				destroy();
			}
		}
		lastTime = Time.deltaTime;
	}
	
	// Update is called once per frame
	void Update () {
		
		gameObject.transform.Translate(0.0f,0.0f,  -CommonScript.Instance.speed);
		if( generate ) {
			generateWave();
		}
	}
	
	void destroy() {
		foreach (Transform child in transform) {
		    Destroy(child.gameObject);
		}
		Destroy(gameObject);	
		Destroy(this);
	}
}
