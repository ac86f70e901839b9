/*
 * Spawns one formation of pooled enemies once this object's height and depth come on screen, and
 * hands them to a WaveManager instantiated in Awake. Awake sets up the manager, the spawn point
 * and optional mirroring only when the level gate passes. Update polls the screen test and starts
 * the Generate coroutine once. Generate derives per-row x and z steps from waveType and
 * waveSpacing, configures the manager, and places enemies one per delay through addEnemy, which
 * caps attempts at WAVE_COUNT. The object then deactivates itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaveScript : MonoBehaviour {
	#region Public Member Variables
	public EnemyType enemyType;
	public GameObject wave_manager;
	/// <summary>
	/// Copied to the manager as an array at spawn time; SPIN values are negated when the spawn
	/// point is mirrored.
	/// </summary>
	public List<GestureStruct> GestureList = new List<GestureStruct> (1);
	public int formationId = -1;
	public bool addCityScript = true;
	[HideInInspector]
	public WaveManager wave_manager_script;
	[HideInInspector]
	public WaveType waveType;
	[HideInInspector]
	public float waveSpacing = 750.0f;
	[HideInInspector]
	public int ActiveLevel;
	public BonusType bonusType;
	[HideInInspector]
	public LifeTime lifeTime;
	[HideInInspector]
	public float waveSpeed;
	[HideInInspector]
	public int enemyHealth;
	[HideInInspector]
	public int WAVE_COUNT;
	[HideInInspector]
	public GameObject tweenObject;
	[HideInInspector]
	public bool randomMirroring = false;
	public bool WinOnDisable = false;
	#endregion

	#region Private Member Variables
	private Transform spawnTransform;
	private bool checkPos = true;
	private bool trigerred = false;
	private bool generate = false;
	private Vector2 screenPos;
	private Transform _transform;
	private CommonScript _cmn;
	private float deltaTime = 0.0f;
	/// <summary>
	/// Counts every addEnemy call, including calls past WAVE_COUNT and calls where the pool
	/// returned null.
	/// </summary>
	private int cnt = 0;
	private GameObject manager;
	/// <summary>
	/// obj holds the enemy most recently returned by the pool; _obj only supplies a transform for
	/// pool placement.
	/// </summary>
	private GameObject obj;
	private GameObject _obj;
	/// <summary>
	/// Seconds between spawns in Generate; a seven-slot formation yields seven times, about 0.35 s,
	/// before deactivating.
	/// </summary>
	private float delay = 0.05f;
	#endregion
	
	/*
	 * Add new gesture option to the Wave Inspector UI
	 */
	private void AddNew(){
		GestureList.Add(new GestureStruct());
	}
	
	/*
	 * Remove unwanted gestures
	 */
	private void Remove(int index){
		// index must lie within GestureList or RemoveAt throws.
		GestureList.RemoveAt(index);
	}
	
	void Start(){		
	}
	
	void Awake () {
		_cmn = CommonScript.Instance;
		_transform = transform;
		// Setup runs only when the current level plus one reaches ActiveLevel; otherwise manager
		// and spawnTransform stay null and the wave never triggers.
		if(X.i.Level +1 >= ActiveLevel ) {
			_cmn = CommonScript.Instance;
			_transform = transform;
			// A child named spawnPoint is required; generation reads its position and rotation.
			spawnTransform = transform.FindChild("spawnPoint");
			if(randomMirroring) {			
				// Random.Range with int arguments excludes the upper bound, so mirroring happens
				// half the time.
				if(Random.Range(0,2) == 0){
					// Mirrors across local x: an x offset of 3 becomes -3 and a 30° yaw becomes
					// -30°, which Unity reads back as 330°.
					spawnTransform.localPosition = new Vector3(-spawnTransform.localPosition.x,spawnTransform.localPosition.y
						,spawnTransform.localPosition.z);
					spawnTransform.eulerAngles = new 
						Vector3(spawnTransform.eulerAngles.x,-spawnTransform.eulerAngles.y, spawnTransform.eulerAngles.z);
					// Negating SPIN values reverses the spin direction to match the mirrored
					// layout.
					for(int i=0;i<GestureList.Count;i++){
						if(GestureList[i].gesture == WaveGesture.SPIN){
							GestureList[i].value = -GestureList[i].value;
						}
					}
				}
			}
			
			// The manager starts inactive, so its per-frame translation waits until Generate
			// activates it at the spawn point.
			if(wave_manager){
				// create only when at Awake
				manager = Instantiate(wave_manager, Vector3.zero, Quaternion.identity) as GameObject;		
				wave_manager_script = manager.GetComponent<WaveManager>();			
				wave_manager_script.winOnDisable = WinOnDisable;
				manager.SetActive(false);
			}
			obj = new GameObject();
			_obj = new GameObject();
		} else {
			// With checkPos false, Update never starts generation for this wave.
			checkPos = false;
		}
	}
	
	/*
	 * Generate a wave as per the coordinates and wave type and start the Coroutine to call the 
	 * addEnemy() method with the appropriate delay.
	 */
	private void generateWave() {
		// Same layout as Generate, but every enemy is added within this single call.
		deltaTime += Time.deltaTime;
		
		GameObject clone;
		Vector3 position,add;
		float xInc = 0.0f;
		float zInc = 0.0f;
		
		if(waveType == WaveType.F_1){
			xInc = waveSpacing/2.0f;
			zInc = waveSpacing;
		}else if(waveType == WaveType.F_2){
			xInc = waveSpacing;
			zInc = 0.0f;
		}else if(waveType == WaveType.F_3){
			xInc = waveSpacing/2.0f;
			zInc = -waveSpacing;
		}else if(waveType == WaveType.F_4){
			xInc = waveSpacing;
			zInc = waveSpacing/2.0f;
		}else if(waveType == WaveType.F_5){
			xInc = waveSpacing;
			zInc = -(waveSpacing/2.0f);
		}else if(waveType == WaveType.F_6){
			zInc = waveSpacing;
		}
		
		float x = 0.0f;
		float z = 0.0f;
		
		float spawn_x = spawnTransform.position.x;
		float spawn_y = spawnTransform.position.y;
		float spawn_z = spawnTransform.position.z;
		
		position = new Vector3(spawn_x,spawn_y,spawn_z);
		manager.SetActive(true);
		manager.transform.position = position;
		wave_manager_script.setSpeed(waveSpeed);
		wave_manager_script.setType(waveType);
		wave_manager_script.setHealth(enemyHealth);
		wave_manager_script.setBonus(bonusType);
		wave_manager_script.setWaveSpacing(waveSpacing);
		if(GestureList != null) {
			wave_manager_script.setGestures(GestureList.ToArray());
		}
		wave_manager_script.setLifeTime(lifeTime);
		manager.transform.rotation  = spawnTransform.rotation;
		// F_6 places WAVE_COUNT enemies in a column; other types place a center enemy followed by
		// three symmetric pairs.
		if( waveType == WaveType.F_6 ){
			add.x = spawn_x;
			add.y = spawn_y;
			add.z = spawn_z;
			for(int i=0;i<WAVE_COUNT;i++) {
				addEnemy(add);
				add.z += zInc;
			}
		}
		else{
			add.x = spawn_x;
			add.y = spawn_y;
			add.z = spawn_z;
			addEnemy(add);
			
			x+= xInc;
			z+= zInc;
			add.x = spawn_x + x; 
			add.y = spawn_y;
			add.z = spawn_z + z;
			addEnemy(add);
			
			add.x = spawn_x -x; 
			add.y = spawn_y;
			add.z = spawn_z + z;
			addEnemy(add);
			
			
			x+= xInc;
			z+= zInc;
			add.x = spawn_x + x; 
			add.y = spawn_y;
			add.z = spawn_z + z;
			addEnemy(add);
			
			add.x = spawn_x - x; 
			add.y = spawn_y;
			add.z = spawn_z + z;
			addEnemy(add);	
			
			x+= xInc;
			z+= zInc;
			add.x = spawn_x + x; 
			add.y = spawn_y;
			add.z = spawn_z + z;
			addEnemy(add);
			
			add.x = spawn_x - x;  
			add.y = spawn_y;
			add.z = spawn_z + z;
			addEnemy(add);		 
			generate = false;
		}
		 
		
		destroy();
	}
	
	/// <summary>
	/// Moves the helper transform to _pos, takes an enemy of enemyType from the pool there,
	/// configures it, and registers it with the formation manager and the wave manager.
	/// </summary>
	private void addEnemy(Vector3 _pos) {
		_obj.transform.position = _pos;
		// Slots past WAVE_COUNT are skipped, so a smaller count drops the outer pairs; with
		// WAVE_COUNT 3 only the center and the first pair appear.
		if( cnt < WAVE_COUNT ) {
			obj = Pool.Instance.addEnemyFromPool(enemyType,_obj.transform, -1.0f);
			// On a null from the pool the slot stays empty, but cnt still advances.
			if( obj != null) {
				
				EnemyScript enemyScript = obj.GetComponent<EnemyScript>();
				enemyScript.waveSpeed = waveSpeed;
				enemyScript.setEnemyType(enemyType);	
				enemyScript.setOriginRotation(spawnTransform.eulerAngles);
				enemyScript.formationID = formationId;
				
				_cmn.formationManager.addToFormation(formationId,bonusType);
				// Offsets are computed on the world x and z axes, so rotating about the spawn
				// point by its yaw aligns the slot with the spawn point's facing.
				obj.transform.RotateAround(spawnTransform.position,Vector3.up, spawnTransform.eulerAngles.y);
				enemyScript.enableCityScript(addCityScript);
				// Set before addEnemy because WaveManager.addEnemy copies formationId onto the
				// enemy script.
				wave_manager_script.formationId = formationId;
				wave_manager_script.addEnemy(obj);
			}
		}
		cnt ++;
	}
	
	// Update is called once per frame
	void Update () {
		
		// generate is cleared right after the coroutine starts, and checkPos was cleared when
		// generate was set, so Generate runs once.
		if(generate) {
			StartCoroutine( Generate());
			
			generate = false;
		} else {
			if(checkPos){
				// x is fixed at 0, so only the object's height and depth decide visibility.
				if(_cmn.isPointInScreen(new Vector3(0.0f,_transform.position.y,_transform.position.z))) {
					generate = true;
					checkPos = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Deactivating the GameObject also stops coroutines on this behaviour, so it is called only
	/// after the last spawn.
	/// </summary>
	private void destroy() {
		gameObject.SetActive(false);
	}
	
	IEnumerator Generate() {
		deltaTime += Time.deltaTime;
  
		float xInc = 0.0f;
		float zInc = 0.0f;
  
		// With spacing 750, F_1 steps x 375 and z 750 per row, F_2 forms a flat line (x 750, z 0),
		// F_3 steps z -750, F_4 and F_5 step x 750 and z ±375, and F_6 forms a single column along
		// z.
		if( waveType == WaveType.F_1 ) {
			xInc = waveSpacing/2.0f;
			zInc = waveSpacing;
		} else if( waveType == WaveType.F_2 ) {
			xInc = waveSpacing;
			zInc = 0.0f;
		} else if( waveType == WaveType.F_3 ) {
			xInc = waveSpacing/2.0f;
			zInc = -waveSpacing;
		} else if( waveType == WaveType.F_4 ) {
			xInc = waveSpacing;
			zInc = waveSpacing/2.0f;
		} else if( waveType == WaveType.F_5 ) {
			xInc = waveSpacing;
			zInc = -(waveSpacing/2.0f);
		} else if( waveType == WaveType.F_6 ) {
			zInc = waveSpacing;
		}
		
		float x = 0.0f;
		float z = 0.0f;
		// Offsets start from the world position; rotation is applied per enemy in addEnemy.
		float spawn_x = spawnTransform.position.x;
		float spawn_y = spawnTransform.position.y;
		float spawn_z = spawnTransform.position.z;
		
		Vector3 pos = new Vector3(spawn_x,spawn_y,spawn_z);
		// Once active, the manager's Update moves the wave at the shared speed times waveSpeed.
		manager.SetActive(true);
		manager.transform.position = pos;
		wave_manager_script.setSpeed(waveSpeed);
		wave_manager_script.setType(waveType);
		
	// SCOUT	
		if(enemyType == EnemyType.ENEMY_1)
			enemyHealth = PlayerData.scoutHP;
		else if(enemyType == EnemyType.ENEMY_2a)
			enemyHealth = PlayerData.fighterHP;
		else if(enemyType == EnemyType.ENEMY_3)
			enemyHealth = PlayerData.missileCruiserHP;
		else if(enemyType == EnemyType.INTERCEPTOR)
			enemyHealth = PlayerData.interceptorHP;
		else if(enemyType == EnemyType.MINE_CRUISER)
			enemyHealth = PlayerData.mineCruiserHP;

		// For the listed enemy types, enemyHealth is replaced by the PlayerData value; other types
		// keep the inspector value. The manager scales the value as each enemy joins.
		wave_manager_script.setHealth(enemyHealth);
		wave_manager_script.setBonus(bonusType);
		wave_manager_script.setWaveSpacing(waveSpacing);
		
		if(GestureList != null) {
			// The manager allocates one gesture node per gesture, each set to (-9999, -9999,
			// -9999).
			wave_manager_script.setGestures(GestureList.ToArray());
		}
		
		wave_manager_script.setLifeTime(lifeTime);
		// WaveManager translates in its own space, so this rotation sets the direction the wave
		// travels.
		manager.transform.rotation  = spawnTransform.rotation;
		
		if( waveType == WaveType.F_6 ) {
			Vector3 addTmp;
			
			addTmp.x = spawn_x;
			addTmp.y = spawn_y;
			addTmp.z = spawn_z;
			// With WAVE_COUNT 4 and spacing 750, enemies sit at spawn z + 0, 750, 1500 and 2250.
			for(int i=0;i<WAVE_COUNT;i++) {
				addEnemy(addTmp);
				addTmp.z += zInc;
				
				// wait for seconds
				yield return new WaitForSeconds(delay);
			}
		}
		else{
			Vector3 addTmp;
			
			addTmp.x = spawn_x;
			addTmp.y = spawn_y;
			addTmp.z = spawn_z;
			// The center comes first, then the +x and -x enemies of each pair. When every spawn
			// succeeds, WaveManager's parity rule gives interlaceVal -1 to the center and left
			// enemies and 1 to the right.
			addEnemy(addTmp);
			yield return new WaitForSeconds(delay);
			
			x+= xInc;
			z+= zInc;
			addTmp.x = spawn_x + x; 
			addTmp.y = spawn_y;
			addTmp.z = spawn_z + z;
			addEnemy(addTmp);
			
			yield return new WaitForSeconds(delay);
			
			addTmp.x = spawn_x -x; 
			addTmp.y = spawn_y;
			addTmp.z = spawn_z + z;
			addEnemy(addTmp);
			yield return new WaitForSeconds(delay);

			
			x+= xInc;
			z+= zInc;
			addTmp.x = spawn_x + x; 
			addTmp.y = spawn_y;
			addTmp.z = spawn_z + z;
			addEnemy(addTmp);
			yield return new WaitForSeconds(delay);
			
			
			addTmp.x = spawn_x - x; 
			addTmp.y = spawn_y;
			addTmp.z = spawn_z + z;
			addEnemy(addTmp);
			yield return new WaitForSeconds(delay);
			
			
			x+= xInc;
			z+= zInc;
			addTmp.x = spawn_x + x; 
			addTmp.y = spawn_y;
			addTmp.z = spawn_z + z;
			addEnemy(addTmp);
			yield return new WaitForSeconds(delay);

			addTmp.x = spawn_x - x;  
			addTmp.y = spawn_y;
			addTmp.z = spawn_z + z;
			addEnemy(addTmp);
			yield return new WaitForSeconds(delay);
			generate = false;
		}	
		
		// Only this object deactivates; the manager is a separate object and keeps moving its
		// enemies.
		destroy();
  }
}
