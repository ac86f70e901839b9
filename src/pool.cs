/*
 * Keeps pre-built, disabled copies of enemies, enemy wrecks, credit pickups, shots, missiles,
 * mines and asteroids, and hands them out on request instead of instantiating during play. Awake
 * builds the enemy, corpse, credit and shot pools and publishes the component through the static
 * Instance; the two asteroid pools are built only when their public preinstantiate methods are
 * called. Each add...FromPool method picks an array by type, scans it for the first free slot (an
 * inactive GameObject, or a false active flag on its script), places and enables that object, and
 * returns it, or returns null when no slot is free. The shared pool, shot_s, creditPool and
 * creditPoolScripts fields hold only the arrays chosen by the latest call. AddBuilding is the
 * exception: it instantiates a new object on every call.
 */
using UnityEngine;

public class Pool : MonoBehaviour
{
	
	/// <summary>
	/// Prefabs indexed by enemy kind: entries 0 to 4 feed enemy_1, enemy_2a, enemy_3_small,
	/// enemy_3_big and enemy_4, and the corpse pools are cloned from the same five.
	/// </summary>
	public GameObject[] enemies;
	/// <summary>
	/// Prefabs for AddBuilding: index 0 is the fallback, paired with PlayerData.LaserHP, and 1 to 5
	/// follow the BuildingType branches there.
	/// </summary>
	public GameObject[] buildings;
	
	private GameObject[] enemy_1;
	private GameObject[] enemy_2a;
	private GameObject[] enemy_3_small;
	private GameObject[] enemy_3_big;
	private GameObject[] enemy_4; //mine cruiser

	/// <summary>
	/// Scratch reference to whichever array the current addEnemyFromPool, addCorpseFromPool or
	/// add2DshotFromPool call picked; each such call overwrites it.
	/// </summary>
	private GameObject[] pool;
	/// <summary>
	/// Next enemy_3_big slot to hand out for INTERCEPTOR. It is only ever incremented, so after six
	/// INTERCEPTOR requests addEnemyFromPool returns null for that type.
	/// </summary>
	private int interceptorCounter = 0;
	
	public GameObject[] playerShot1;
	public GameObject[] playerShot2;
	public GameObject[] playerShot3;
	public GameObject __2DEnemyShot_1;
	public GameObject __2DEnemyShot_2;
	public GameObject __2DEnemyShot_3;
	public GameObject __2DEnemyShot_4;
	public GameObject enemy_missile_1;
	public GameObject enemy_mine;
	
	public GameObject player_missile_1;

	public GameObject smoke;

	private GameObject[] corpse_1;
	private GameObject[] corpse_2a;
	private GameObject[] corpse_3_small;
	private GameObject[] corpse_3_big;
	private GameObject[] corpse_4;
	
	private GameObject obj;

	private GameObject[] coin_pool;
	/// <summary>
	/// Parallel to coin_pool: slot i holds the Credit component of coin_pool[i], so the free-slot
	/// scan reads the flag without a GetComponent call.
	/// </summary>
	private Credit[] coin_pool_s;
	public GameObject coins;
	
	private GameObject[] coinHP_pool;
	private Credit[] coinHP_pool_s;
	public GameObject coinsHP;
	
	private GameObject[] coin_big_pool;
	private Credit[] coin_big_pool_s;
	public GameObject coins_big;
	
	public GameObject[] asteroidsBig;
	/// <summary>
	/// Big asteroid pool and its parallel asteroid scripts; both stay null until
	/// preinstantiateAsteroids runs.
	/// </summary>
	private GameObject[] asteroidsBigPool;
	private asteroid[] asteroidsBigPool_s;
	public GameObject[] asteroidsSmall;
	private GameObject[] asteroidsSmallPool;
	private AsteroidLow[] asteroidsSmallPool_s;
	
	
	/// <summary>
	/// Point at one of the three coin pools and its parallel Credit array for the duration of
	/// addCreditFromPool.
	/// </summary>
	private GameObject[] creditPool;
	private Credit[] creditPoolScripts;
	
	public GameObject[] playerShots1;
	public _2Dshot[] playerShots1s;
	public GameObject[] playerShots2;
	public _2Dshot[] playerShots2s;
	public GameObject[] playerShots3;
	public _2Dshot[] playerShots3s;
	public GameObject[] _2DEnemyShots_1;
	public _2Dshot[] _2DEnemyShots_1_s;
	public GameObject[] _2DEnemyShots_2;
	public _2Dshot[] _2DEnemyShots_2_s;
	public GameObject[] _2DEnemyShots_3;
	public _2Dshot[] _2DEnemyShots_3_s;
	public GameObject[] _2DEnemyShots_4;
	public _2Dshot[] _2DEnemyShots_4_s;
	public GameObject[] enemy_missiles_1;
	public HomingMissileScript[] enemy_missiles_1s;
	public GameObject[] player_missiles_1;
	public HomingMissileScript[] player_missiles_1s;
	public GameObject[] enemy_mines;
	public Mine[] enemy_mines_s;
	
	/// <summary>
	/// Parallel script array for the shot pool chosen by add2DshotFromPool.
	/// </summary>
	private _2Dshot[] shot_s;
	
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// instance is assigned before the pools are built, so Pool.Instance returns this component
	/// from then on without a scene search. The coin and shot builders read
	/// CommonScript.Instance.UIContainer and playerScript, which must already exist at Awake time.
	/// </summary>
	void Awake () {
		instance = this;
		preinstantiateEnemies();
		preinstantiateCorpses();
		preinstantiateCoins();
		preinstantiateShots();
	}
	
	private static Pool instance;
	
	public static Pool Instance
	{
		// Falls back to a search for the scene object named Common when accessed before Awake has
		// run; if no such object exists, Find returns null and the GetComponent call throws.
		get
		{
			if (instance == null)
				instance = GameObject.Find("Common").GetComponent<Pool>();
			return instance;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Builds 300 disabled big asteroids, cycling through the prefabs with i % asteroidsBig.Length:
	/// with 4 prefabs, slot 0 uses prefab 0 and slot 5 uses prefab 1. Must run before
	/// addAsteroidFromPool, which scans these arrays, and needs a non-empty asteroidsBig, since an
	/// empty one makes the modulo divide by zero.
	/// </summary>
	public void preinstantiateAsteroids(){
		asteroidsBigPool = new GameObject[300+0];
		asteroidsBigPool_s = new asteroid[300+0];
		for (int i = 0; i < asteroidsBigPool.Length; i++) {
			asteroidsBigPool[i] = Instantiate(asteroidsBig[i%(asteroidsBig.Length)], Vector3.zero, Quaternion.identity) as GameObject;
			// The asteroid script sits on the child named asteroid_model, not on the root, and is
			// cached so the scan can read its health directly.
			asteroidsBigPool_s[i] = asteroidsBigPool[i].transform.FindChild("asteroid_model").GetComponent<asteroid>();
			asteroidsBigPool[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Builds 100 disabled small asteroids the same way, with the AsteroidLow script on the child
	/// named model; must run before addSmallAsteroidFromPool.
	/// </summary>
	public void preinstantiateSmallAsteroids(){
		asteroidsSmallPool = new GameObject[100];
		asteroidsSmallPool_s = new AsteroidLow[100];
		for (int i = 0; i < asteroidsSmallPool.Length; i++) {
			asteroidsSmallPool[i] = Instantiate(asteroidsSmall[i%(asteroidsSmall.Length)], Vector3.zero, Quaternion.identity) as GameObject;
			asteroidsSmallPool_s[i] = asteroidsSmallPool[i].transform.FindChild("model").GetComponent<AsteroidLow>();
			asteroidsSmallPool[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Returns the first big asteroid that is inactive and still has positive
	/// destructablePart.health, so a slot whose health is zero or below is passed over; returns
	/// null if none qualify.
	/// </summary>
	public GameObject addAsteroidFromPool (Transform _transform, float _angle, float _speed, float _scale){
		int index = -1;
		for (int i = 0; i < asteroidsBigPool.Length; i++) {
			if(asteroidsBigPool_s[i].destructablePart.health>0 && !asteroidsBigPool[i].activeInHierarchy){
				index = i;
				// Setting i to Length ends the scan at the first match, so lower slots are always
				// reused first.
				i = asteroidsBigPool.Length;
			}
		}
		
		if(index != -1){
			asteroidsBigPool[index].transform.position = _transform.position;
			// Asteroids turn about the Y axis by _angle, unlike 2D shots, which rotate about Z.
			asteroidsBigPool[index].transform.rotation = Quaternion.Euler(0, _angle, 0);
			asteroidsBigPool[index].transform.localScale = new Vector3(_scale, _scale, _scale);
			// Position, rotation, scale and speed are all set while the object is still inactive;
			// SetActive(true) comes last.
			asteroidsBigPool_s[index].setValues(_speed);
			asteroidsBigPool[index].SetActive(true);
			return asteroidsBigPool[index];
		} else {
			return null;
		}
	}
	
	/// <summary>
	/// No health check here, unlike the big pool: any inactive slot is reused.
	/// </summary>
	public GameObject addSmallAsteroidFromPool (Transform _transform, float _angle, float _speed, float _scale)
	{
		int index = -1;
		for (int i = 0; i < asteroidsSmallPool.Length; i++) {
			if(!asteroidsSmallPool[i].activeInHierarchy){
				index = i;
				i = asteroidsSmallPool.Length;
			}
		}
		
		if(index != -1){
			asteroidsSmallPool[index].transform.position = _transform.position;
			asteroidsSmallPool[index].transform.rotation = Quaternion.Euler(0, _angle, 0);
			asteroidsSmallPool[index].transform.localScale = new Vector3(_scale, _scale, _scale);
			asteroidsSmallPool_s[index].setValues(_speed);
			asteroidsSmallPool[index].SetActive(true);
			return asteroidsSmallPool[index];
		} else {
			return null;
		}
	}
	
	//enemies
	private void preinstantiateEnemies()
	{
		//instance enemies		
		enemy_1 = new GameObject[30];
		// Pool sizes cap how many of each enemy can be active at once: 30, 28, 10, 6 and 3 for
		// enemies[0] to enemies[4].
		enemy_2a = new GameObject[25+3];
		enemy_3_small = new GameObject[10];
		enemy_3_big = new GameObject[6];
		enemy_4 = new GameObject[3];
		
		int index = 0;
		Vector3 pos = Vector3.zero;
		
		// Each copy gets a cityScript added at runtime, on top of whatever the prefab carries, and
		// is parked disabled at the origin.
		for (int i = 0; i < enemy_1.Length; i++){
			enemy_1[i] = Instantiate(enemies[0], pos, Quaternion.identity) as GameObject;
			enemy_1[i].AddComponent<cityScript>();
			enemy_1[i].SetActive(false);
		}
		for (int i = 0; i < enemy_2a.Length; i++){
			enemy_2a[i] = Instantiate(enemies[1], pos, Quaternion.identity) as GameObject;
			enemy_2a[i].AddComponent<cityScript>();
			enemy_2a[i].SetActive(false);
		}
		for (int i = 0; i < enemy_3_small.Length; i++){
			enemy_3_small[i] = Instantiate(enemies[2], pos, Quaternion.identity) as GameObject;
			enemy_3_small[i].AddComponent<cityScript>();
			enemy_3_small[i].SetActive(false);
		}
		for (int i = 0; i < enemy_3_big.Length; i++){
			enemy_3_big[i] = Instantiate(enemies[3], pos, Quaternion.identity) as GameObject;
			enemy_3_big[i].AddComponent<cityScript>();
			enemy_3_big[i].SetActive(false);
		}
		for (int i = 0; i < enemy_4.Length; i++){
			enemy_4[i] = Instantiate(enemies[4], pos, Quaternion.identity) as GameObject;
			enemy_4[i].AddComponent<cityScript>();
			enemy_4[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Picks the pool by type, falling back to enemy_1 for any other EnemyType, and returns an
	/// enabled enemy at _transform's position, or null when none is free.
	/// </summary>
	public GameObject addEnemyFromPool(EnemyType _type, Transform _transform, float _scale)
	{
		if(_type == EnemyType.ENEMY_1){
			pool = enemy_1;
		} else if(_type == EnemyType.ENEMY_2a){
			pool = enemy_2a;
		} else if(_type == EnemyType.ENEMY_3){
			pool = enemy_3_small;
		} else if(_type == EnemyType.INTERCEPTOR){
			pool = enemy_3_big;
		} else if(_type == EnemyType.MINE_CRUISER){
			pool = enemy_4;
		} else {
			pool = enemy_1;
		}
		
		int index = -1;
		// Interceptors are issued in order by interceptorCounter instead of by a scan for an
		// inactive slot, so a returned interceptor is never handed out again, even after it is
		// disabled.
		if(_type == EnemyType.INTERCEPTOR){
			if(interceptorCounter < enemy_3_big.Length){
				index = interceptorCounter;
				interceptorCounter++;
			}
		}else{
			for (int i = 0; i < pool.Length; i++){
				
				if(!pool[i].activeInHierarchy){
					index = i;
					i = pool.Length;
				}
			}
		}
			
		if(index != -1){
			pool[index].transform.position = _transform.position;
			// The origin rotation is _transform's Euler angles with 180 degrees added to Y: a
			// spawn point at (0, 90, 0) gives (0, 270, 0). Every enemy prefab must carry an
			// EnemyScript, or GetComponent returns null and this line throws.
			pool[index].GetComponent<EnemyScript>().setOriginRotation(new Vector3(_transform.eulerAngles.x,_transform.eulerAngles.y+180,_transform.eulerAngles.z));
			// -1 is the sentinel for keeping the prefab's own scale; any other value sets a
			// uniform scale.
			if(_scale!=-1.0f){
				pool[index].transform.localScale = new Vector3(_scale,_scale,_scale);
			}
			pool[index].SetActive(true);
			return pool[index];
		} else {
			return null;
		}
	}
	
	/// <summary>
	/// Wrecks are cloned from the same enemies prefabs and then stripped of behaviour. Only 1, 1,
	/// 3, 3 and 3 are kept, so only that many wrecks of each kind can show at once.
	/// </summary>
	private void preinstantiateCorpses(){
		//instance corpses of enemies
		
		corpse_1 = new GameObject[1];
		corpse_2a = new GameObject[1];
		corpse_3_small = new GameObject[3];
		corpse_3_big = new GameObject[3];
		corpse_4 = new GameObject[3];
		
		Vector3 pos = Vector3.zero;
		
		for (int i = 0; i < corpse_1.Length; i++){
			corpse_1[i] = Instantiate(enemies[0], pos, Quaternion.identity) as GameObject;
			makeCorpseFromModel(corpse_1[i]);
			corpse_1[i].SetActive(false);
		}
		for (int i = 0; i < corpse_2a.Length; i++){
			corpse_2a[i] = Instantiate(enemies[1], pos, Quaternion.identity) as GameObject;
			makeCorpseFromModel(corpse_2a[i]);
			corpse_2a[i].SetActive(false);
		}
		for (int i = 0; i < corpse_3_small.Length; i++){
			corpse_3_small[i] = Instantiate(enemies[2], pos, Quaternion.identity) as GameObject;
			// Type-specific collision and combat scripts are removed before the shared stripping
			// in makeCorpseFromModel.
			Destroy(corpse_3_small[i].GetComponent<check2Dcollision>());
			Destroy(corpse_3_small[i].GetComponent<CommonEnemy>());
			makeCorpseFromModel(corpse_3_small[i]);
			corpse_3_small[i].SetActive(false);
		}
		for (int i = 0; i < corpse_3_big.Length; i++){
			corpse_3_big[i] = Instantiate(enemies[3], pos, Quaternion.identity) as GameObject;
			Destroy(corpse_3_big[i].GetComponent<check2Dcollision>());
			Destroy(corpse_3_big[i].GetComponent<interceptor>());
			// The interceptor's two cannon objects under body are removed. Find needs these exact
			// paths, and .gameObject throws if a path is missing.
			Destroy(corpse_3_big[i].transform.Find("body/cannon_L").gameObject);
			Destroy(corpse_3_big[i].transform.Find("body/cannon_R").gameObject);
			makeCorpseFromModel(corpse_3_big[i]);
			corpse_3_big[i].SetActive(false);
		}
		for (int i = 0; i < corpse_4.Length; i++){
			corpse_4[i] = Instantiate(enemies[4], pos, Quaternion.identity) as GameObject;
			// The cruiser loses its lights object and the halo under each of its four engines;
			// these paths must match the prefab hierarchy.
			Destroy(corpse_4[i].transform.Find("lights").gameObject);
			Destroy(corpse_4[i].transform.Find("body/cruiser_body/motor BL/engine/halo").gameObject);
			Destroy(corpse_4[i].transform.Find("body/cruiser_body/motor BR/engine/halo").gameObject);
			Destroy(corpse_4[i].transform.Find("body/cruiser_body/motor FL/engine/halo").gameObject);
			Destroy(corpse_4[i].transform.Find("body/cruiser_body/motor FR/engine/halo").gameObject);
			makeCorpseFromModel(corpse_4[i]);
			corpse_4[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Turns a live enemy clone into a wreck: it adds CorpseMotionScript seeded with the
	/// EnemyScript mass and removes the enemy, config and targeting scripts. It also deletes the
	/// enemy_gun child, strips colliders, the motion script and engine-named children from the body
	/// child, and then recolours the model.
	/// </summary>
	private void makeCorpseFromModel(GameObject model){
		model.AddComponent<CorpseMotionScript>();
		// The mass is read from EnemyScript here, before that component is destroyed on the next
		// line.
		model.GetComponent<CorpseMotionScript>().initValues(model.GetComponent<EnemyScript>().mass);
		Destroy(model.GetComponent<EnemyScript>());
		Destroy(model.GetComponent<EnemyConfig>());
		Destroy(model.GetComponent<LockableTarget>());
		// Only direct children are matched by name, plus the direct children of body; deeper
		// objects whose names contain engine are left in place.
		foreach(Transform child in model.transform) {
			if (child.name.Equals("enemy_gun")){
				Destroy(child.gameObject);
			}else if(child.name.Equals("body")){
				Collider[] cols = child.GetComponents<Collider>();
				for(int i = 0;i<cols.Length;i++){
					Destroy(cols[i]);
				}
				Destroy(child.GetComponent<enemyMotionScript>());
				foreach(Transform childChild in child){
					if(childChild.name.Contains("engine")){
						Destroy(childChild.gameObject);
					}
				}
			}
		}
		float coldNess = 0.05f; //deep space coldness color
		CommonScript.changeToCorpseMaterial(model.gameObject, new Color(coldNess,coldNess,coldNess));
	}

	/// <summary>
	/// Mirrors addEnemyFromPool for wrecks, with the same type mapping and enemy_1 fallback. Every
	/// type, INTERCEPTOR included, uses the scan for an inactive slot, and the wreck copies
	/// _transform's full rotation rather than an offset one.
	/// </summary>
	public GameObject addCorpseFromPool(EnemyType _type, Transform _transform, float _speed, float _scale)
	{
		if(_type == EnemyType.ENEMY_1){
			pool = corpse_1;
		} else if(_type == EnemyType.ENEMY_2a){
			pool = corpse_2a;
		} else if(_type == EnemyType.ENEMY_3){
			pool = corpse_3_small;
		} else if(_type == EnemyType.INTERCEPTOR){
			pool = corpse_3_big;
		} else if(_type == EnemyType.MINE_CRUISER){
			pool = corpse_4;
		} else {
			pool = corpse_1;
		}
		
		int index = -1;
		for (int i = 0; i < pool.Length; i++){
			
			if(!pool[i].activeInHierarchy){
				index = i;
				i = pool.Length;
			}
		}
			
		if(index != -1){
			pool[index].transform.position = _transform.position;
			pool[index].transform.rotation = _transform.rotation;
			// waveSpeed is set on each reuse, so a recycled wreck does not keep the value from its
			// previous use.
			pool[index].GetComponent<CorpseMotionScript>().waveSpeed =(_speed);
			if(_scale!=-1.0f){
				pool[index].transform.localScale = new Vector3(_scale,_scale,_scale);
			}
			pool[index].SetActive(true);
			return pool[index];
		} else {
			return null;
		}
	}
	/// <summary>
	/// Builds three credit pools (100 normal, 10 HP, 100 big), all parented under the UI container.
	/// A slot's availability is tracked by Credit.active, which is cleared here as each object is
	/// disabled.
	/// </summary>
	private void preinstantiateCoins(){
		coin_pool = new GameObject[100];
		coin_pool_s = new Credit[100];
		
		Vector3 tempPos = Vector3.zero;
		
		for (int i = 0; i < coin_pool.Length; i++){
			coin_pool[i] = Instantiate(coins, tempPos, Quaternion.identity) as GameObject;
			coin_pool[i].transform.parent = CommonScript.Instance.UIContainer.transform;
			coin_pool_s[i] = coin_pool[i].GetComponent<Credit>();
			coin_pool_s[i].active = false;
			coin_pool[i].SetActive(false);
		}
		
		coinHP_pool = new GameObject[10];
		coinHP_pool_s = new Credit[10];
		
		for (int i = 0; i < coinHP_pool.Length; i++){
			coinHP_pool[i] = Instantiate(coinsHP, tempPos, Quaternion.identity) as GameObject;
			coinHP_pool[i].transform.parent = CommonScript.Instance.UIContainer.transform;
			coinHP_pool_s[i] = coinHP_pool[i].GetComponent<Credit>();
			coinHP_pool_s[i].active = false;
			coinHP_pool[i].SetActive(false);
		}
		
		coin_big_pool = new GameObject[100];
		coin_big_pool_s = new Credit[100];
		
		for (int i = 0; i < coin_big_pool.Length; i++){
			coin_big_pool[i] = Instantiate(coins_big, tempPos, Quaternion.identity) as GameObject;
			coin_big_pool[i].transform.parent = CommonScript.Instance.UIContainer.transform;
			coin_big_pool_s[i] = coin_big_pool[i].GetComponent<Credit>();
			coin_big_pool_s[i].active = false;
			coin_big_pool[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Selects the pool by CreditType, with any type other than CREDIT and HP going to the big coin
	/// pool, then claims the first slot whose Credit.active is false.
	/// </summary>
	public GameObject addCreditFromPool(Vector3 _pos, CreditType type, Vector2 speed)
	{
		if(type == CreditType.CREDIT){
			creditPool = coin_pool;
			creditPoolScripts = coin_pool_s;
		}else if (type == CreditType.HP){
			creditPool = coinHP_pool;
			creditPoolScripts = coinHP_pool_s;
			// The drop sound plays on every HP request, before the scan, so it sounds even when
			// all ten HP slots are taken and null is returned.
			CommonScript.Instance.FMOD_playSound("pickups/drop", 1f);
		}else{
			creditPool = coin_big_pool;
			creditPoolScripts = coin_big_pool_s;
		}
		
		
		int index = -1;
		for (int i = 0; i < creditPool.Length; i++){
			
			if(!creditPoolScripts[i].active){
				index = i;
				i = creditPool.Length;
			}
		}
			
		if(index != -1){
			creditPool[index].transform.position = _pos;
			creditPool[index].SetActive(true);
			// The slot stays taken until Credit.active is false again; this class clears that flag
			// only when the pools are built.
			creditPoolScripts[index].active = true;
			creditPoolScripts[index].setSpeed(speed.x, speed.y);
			return creditPool[index];
		} else {
			return null;
		}
	}
	
	/// <summary>
	/// Splits count into big coins and a remainder: count 13 gives 13/5 = 2 CREDIT_BIG coins and
	/// 13%5 = 3 coins of type. Each coin sits at a random offset from _pos with a length of 10 to
	/// radius before scaling, and that same offset is passed as its speed, so its speed points
	/// along its offset.
	/// </summary>
	public void addCredits(Vector2 _pos, int radius, int count, CreditType type){
		// The scatter is scaled by the screen ratio once, on each coin's offset below.
		
		for (int i = 0; i < count/5; i++){
			// The angle is degrees times 2 times 3.14, roughly 0 to 2260, and is cast to int
			// before Cos and Sin, which take radians, so the direction comes from that whole
			// number.
			float angle = Random.Range(0f, 360f)*3.14f*2f;
			float s = Random.Range(10f, radius);
			float xx = s*Mathf.Cos((int)angle)*CommonScript.Instance.ratioW;
			float yy = s*Mathf.Sin((int)angle)*CommonScript.Instance.ratioW;
			
			addCredit(new Vector2(_pos.x+xx,_pos.y+yy),CreditType.CREDIT_BIG, new Vector2(xx,yy));
		}
		
		for (int i = 0; i < count%5; i++){
			float angle = Random.Range(0f, 360f)*3.14f*2f;
			float s = Random.Range(10f, radius);
			float xx = s*Mathf.Cos((int)angle)*CommonScript.Instance.ratioW;
			float yy = s*Mathf.Sin((int)angle)*CommonScript.Instance.ratioW;

			addCredit(new Vector2(_pos.x+xx,_pos.y+yy),type, new Vector2(xx,yy));
		}
	}
	
	/// <summary>
	/// HP pickups get a fixed z of 3 and other credits a z between 3.7 and 4.3, randomised per
	/// coin. The object returned by addCreditFromPool is discarded.
	/// </summary>
	public void addCredit(Vector2 _pos, CreditType type, Vector2 speed){
		if(type == CreditType.HP){
			addCreditFromPool(new Vector3(_pos.x,_pos.y, 3.0f),type,speed);
		}else{
			addCreditFromPool(new Vector3(_pos.x,_pos.y, 4.0f + Random.Range(-0.3f,0.3f)),type,speed);
		}
	}
	
	//shots
	private void preinstantiateShots()
	{
		#region player shots
		
		// Runs before the player-shot loops read gun1dmg, gun2dmg and gun3dmg into each shot's
		// damage.
		CommonScript.Instance.playerScript.initGuns();
		
		//instance enemies shots
		_2DEnemyShots_1 = new GameObject[100];
		// Enemy shot pools hold 100, 100, 200 and 100 shots, and enemy missiles and mines get 10
		// each; these are built whatever the player has equipped.
		_2DEnemyShots_1_s = new _2Dshot[_2DEnemyShots_1.Length];
		_2DEnemyShots_2 = new GameObject[100];
		_2DEnemyShots_2_s = new _2Dshot[_2DEnemyShots_2.Length];
		_2DEnemyShots_3 = new GameObject[200];
		_2DEnemyShots_3_s = new _2Dshot[_2DEnemyShots_3.Length];
		_2DEnemyShots_4 = new GameObject[100];
		_2DEnemyShots_4_s = new _2Dshot[_2DEnemyShots_4.Length];
		enemy_missiles_1 = new GameObject[10];
		enemy_missiles_1s = new HomingMissileScript[10];
		
		enemy_mines = new GameObject[10];
		enemy_mines_s = new Mine[10];
		
		Vector3 pos = Vector3.zero;
		
		// Any level above -1 is used as an index into playerShot1, so that array must have an
		// entry at that index; -1 or lower skips the Plasma shot pool.
		int karciLvl = X.getNormeraItemLevel(X.EquipItem.Plasma);
		
		//instance playerShots1
		if(karciLvl>-1)
		{
			playerShots1 = new GameObject[20];
			playerShots1s = new _2Dshot[playerShots1.Length];
			for (int i = 0; i < playerShots1.Length; i++){
				playerShots1[i] = Instantiate(playerShot1[karciLvl], pos, Quaternion.identity) as GameObject;
				playerShots1s[i] = playerShots1[i].GetComponent<_2Dshot>();
				playerShots1s[i].transform.parent = CommonScript.Instance.UIContainer.transform;
				playerShots1s[i].damage = CommonScript.Instance.playerScript.gun1dmg;
				playerShots1[i].SetActive(false);
				playerShots1s[i].active = false;
			}
		}
		
		karciLvl = X.getNormeraItemLevel(X.EquipItem.Minigun);
		
		//instance playerShots2
		if(karciLvl>-1)
		{
			playerShots2 = new GameObject[20];
			playerShots2s = new _2Dshot[playerShots2.Length];
			for (int i = 0; i < playerShots2.Length; i++){
				playerShots2[i] = Instantiate(playerShot2[karciLvl], pos, Quaternion.identity) as GameObject;
				playerShots2s[i] = playerShots2[i].GetComponent<_2Dshot>();
				playerShots2s[i].damage = CommonScript.Instance.playerScript.gun2dmg;
				playerShots2s[i].transform.parent = CommonScript.Instance.UIContainer.transform;
				playerShots2[i].SetActive(false);
				playerShots2s[i].active = false;
			}
		}
		
		karciLvl = X.getNormeraItemLevel(X.EquipItem.Laser);
		
		//instance playerShots3
		if(karciLvl>-1)
		{
			playerShots3 = new GameObject[20];
			playerShots3s = new _2Dshot[playerShots3.Length];
			for (int i = 0; i < playerShots3.Length; i++){
				playerShots3[i] = Instantiate(playerShot3[karciLvl], pos, Quaternion.identity) as GameObject;
				playerShots3s[i] = playerShots3[i].GetComponent<_2Dshot>();
				playerShots3s[i].damage = CommonScript.Instance.playerScript.gun3dmg;
				playerShots3s[i].transform.parent = CommonScript.Instance.UIContainer.transform;
				playerShots3[i].SetActive(false);
				playerShots3s[i].active = false;
			}
		}
		#endregion		
		

		for (int i = 0; i < _2DEnemyShots_1.Length; i++){
			_2DEnemyShots_1[i] = Instantiate(__2DEnemyShot_1, pos, Quaternion.identity) as GameObject;
			_2DEnemyShots_1_s[i] = _2DEnemyShots_1[i].GetComponent<_2Dshot>();
			// Each enemy shot type takes its damage from a different PlayerData value through
			// setDamage.
			_2DEnemyShots_1_s[i].setDamage(PlayerData.redDotDmg);
			_2DEnemyShots_1[i].transform.parent = CommonScript.Instance.UIContainer.transform;
			_2DEnemyShots_1[i].SetActive(false);
			_2DEnemyShots_1_s[i].active = false;
		}
		
		for (int i = 0; i < _2DEnemyShots_2.Length; i++){
			_2DEnemyShots_2[i] = Instantiate(__2DEnemyShot_2, pos, Quaternion.identity) as GameObject;
			_2DEnemyShots_2_s[i] = _2DEnemyShots_2[i].GetComponent<_2Dshot>();
			_2DEnemyShots_2_s[i].setDamage(PlayerData.BurstShotDmg);
			_2DEnemyShots_2[i].transform.parent = CommonScript.Instance.UIContainer.transform;
			_2DEnemyShots_2[i].SetActive(false);
			_2DEnemyShots_2_s[i].active = false;
		}
		
		for (int i = 0; i < _2DEnemyShots_3.Length; i++){
			_2DEnemyShots_3[i] = Instantiate(__2DEnemyShot_3, pos, Quaternion.identity) as GameObject;
			_2DEnemyShots_3_s[i] = _2DEnemyShots_3[i].GetComponent<_2Dshot>();
			_2DEnemyShots_3_s[i].setDamage(PlayerData.laserShotDmg);
			_2DEnemyShots_3[i].transform.parent = CommonScript.Instance.UIContainer.transform;
			_2DEnemyShots_3[i].SetActive(false);
			_2DEnemyShots_3_s[i].active = false;
		}
		
		for (int i = 0; i < _2DEnemyShots_4.Length; i++){
			_2DEnemyShots_4[i] = Instantiate(__2DEnemyShot_4, pos, Quaternion.identity) as GameObject;
			_2DEnemyShots_4_s[i] = _2DEnemyShots_4[i].GetComponent<_2Dshot>();
			_2DEnemyShots_4_s[i].setDamage(PlayerData.flameShotDmg);
			_2DEnemyShots_4[i].transform.parent = CommonScript.Instance.UIContainer.transform;
			_2DEnemyShots_4[i].SetActive(false);
			_2DEnemyShots_4_s[i].active = false;
		}
		
		for (int i = 0; i < enemy_missiles_1.Length; i++){
			enemy_missiles_1[i] = Instantiate(enemy_missile_1, pos, Quaternion.identity) as GameObject;
			enemy_missiles_1s[i] = enemy_missiles_1[i].GetComponent<HomingMissileScript>();
			enemy_missiles_1[i].SetActive(false);
			enemy_missiles_1s[i].active = false;
		}
		
		// Player missiles are built only when Rockets is equipped. The level itself does not pick
		// a prefab here.
		karciLvl = X.getNormeraItemLevel(X.EquipItem.Rockets);
		if(karciLvl>-1)
		{
			player_missiles_1 = new GameObject[10];
			player_missiles_1s = new HomingMissileScript[10];
			for (int i = 0; i < player_missiles_1.Length; i++){
				player_missiles_1[i] = Instantiate(player_missile_1, pos, Quaternion.identity) as GameObject;
				player_missiles_1s[i] = player_missiles_1[i].GetComponent<HomingMissileScript>();
				player_missiles_1[i].SetActive(false);
				player_missiles_1s[i].active = false;
			}
		}
		
		for (int i = 0; i < enemy_mines.Length; i++){
			enemy_mines[i] = Instantiate(enemy_mine, pos, Quaternion.identity) as GameObject;
			enemy_mines_s[i] = enemy_mines[i].GetComponent<Mine>();
			enemy_mines[i].SetActive(false);
			enemy_mines_s[i].active = false;
		}
		
	}
	
	/// <summary>
	/// Selects the shot pool by ShotType and claims the first slot whose _2Dshot.active is false. A
	/// type matching none of the branches leaves pool and shot_s as the previous call set them.
	/// </summary>
	public GameObject add2DshotFromPool(Vector2 _pos, float _angle, ShotType _type){	
		
		if(_type == ShotType.PLAYER_1){
			pool = playerShots1;
			shot_s = playerShots1s;
		}else if(_type == ShotType.PLAYER_2){
			pool = playerShots2;
			shot_s = playerShots2s;			
		}else if(_type == ShotType.PLAYER_3){
			pool = playerShots3;
			shot_s = playerShots3s;			
		}else if(_type == ShotType.ENEMY_RED_DOT){
			pool = _2DEnemyShots_1;
			shot_s = _2DEnemyShots_1_s;
		}else if(_type == ShotType.ENEMY_RED_FAST){
			pool = _2DEnemyShots_2;
			shot_s = _2DEnemyShots_2_s;
		}else if(_type == ShotType.ENEMY_GREEN_DOT){
			pool = _2DEnemyShots_3;
			shot_s = _2DEnemyShots_3_s;
		}else if(_type == ShotType.ENEMY_FLAME){
			pool = _2DEnemyShots_4;
			shot_s = _2DEnemyShots_4_s;
		}

		int index = -1;
		// i caches the length once, and setting j to i ends the scan at the first free slot.
		for (int i = pool.Length, j = 0; j < i; j++){
			if(!shot_s[j].active){
				index = j;
				j = i;
			}
		}
		
		if(index != -1)
		{
			// Shots sit at a fixed z of 5 and rotate only about Z, so _angle acts as a 2D heading
			// in degrees.
			pool[index].transform.position = new Vector3(_pos.x,_pos.y,5.0f);
			pool[index].transform.eulerAngles = new Vector3(0f,0f,_angle);
			pool[index].SetActive(true);
			// The slot stays taken until _2Dshot.active is false again; this class clears that
			// flag only when building the pools.
			shot_s[index].active = true;
			return pool[index];
		} else {
			return null;
		}
	}
	
	/// <summary>
	/// Returns the first missile whose HomingMissileScript.active is false, rotated to match
	/// _lookAt, or null when all ten are flagged active. This method positions and enables the
	/// missile but does not set its flag.
	/// </summary>
	public GameObject addEnemyMissileFromPool(Vector3 _pos, Transform _lookAt, ShotType _type){
		for (int i = enemy_missiles_1s.Length, j = 0; j < i; j++){
			if(!enemy_missiles_1s[j].active){
				enemy_missiles_1[j].transform.position = _pos;
				enemy_missiles_1[j].transform.rotation = _lookAt.rotation;
				enemy_missiles_1[j].SetActive(true);
				return enemy_missiles_1[j];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Mines are placed with identity rotation. As with missiles, a slot counts as free while
	/// Mine.active is false, and this method does not set that flag.
	/// </summary>
	public GameObject addEnemyMineFromPool(Vector3 _pos){
		for (int i = enemy_mines_s.Length, j = 0; j < i; j++){
			if(!enemy_mines_s[j].active){
				enemy_mines[j].transform.position = _pos;
				enemy_mines[j].transform.rotation = Quaternion.identity;
				enemy_mines[j].SetActive(true);
				return enemy_mines[j];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Spawns at _pos's position and rotation. player_missiles_1s must already be built, which
	/// preinstantiateShots does only when Rockets is equipped.
	/// </summary>
	public GameObject addPlayerMissileFromPool(Transform _pos, ShotType _type){
		for (int i = player_missiles_1s.Length, j = 0; j < i; j++){
			if(!player_missiles_1s[j].active){
				player_missiles_1[j].transform.position = _pos.position;
				player_missiles_1[j].transform.rotation = _pos.rotation;
				player_missiles_1[j].SetActive(true);
				return player_missiles_1[j];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Unlike the pools, a building is instantiated fresh on every call. The type picks a prefab
	/// and a PlayerData health value, with buildings[0] and LaserHP for any type not listed; BURST
	/// and CANNON share buildings[4].
	/// </summary>
	public void AddBuilding(BuildingType type, Transform bTransform, float delay)
	{
		float health = PlayerData.LaserHP;
		
		GameObject prefab = buildings[0];
		if (type == BuildingType.RADIAL_SHOT)
		{
			prefab = buildings[1];
			health = PlayerData.RadialHP;
		}
		else if (type == BuildingType.SIDE_SHOT)
		{
			prefab = buildings[2];
			health = PlayerData.SideHP;
		}
		else if (type == BuildingType.SPIRAL_SHOT)
		{
			prefab = buildings[3];
			health = PlayerData.SpiralHP;
		}
		else if (type == BuildingType.BURST || type == BuildingType.CANNON)
		{
			prefab = buildings[4];
			health = PlayerData.BurstHP;
		}
		else if (type == BuildingType.DESTRUCTABLE)
		{
			prefab = buildings[5];
			health = PlayerData.DestructableHP;
		}
		GameObject newBuilding = Instantiate(prefab, bTransform.position, bTransform.rotation) as GameObject;
		// Parenting to bTransform's parent makes the building a sibling of the placement
		// transform.
		newBuilding.transform.parent = bTransform.parent;
		// Delay and health go to DestructableBuilding if present, otherwise to CannonScript_1; a
		// building with neither script gets neither value.
		if (newBuilding.GetComponent<DestructableBuilding>())
		{
			newBuilding.GetComponent<DestructableBuilding>().gunDelay = delay;
			newBuilding.GetComponent<DestructableBuilding>().setHP(health);
		}
		else if(newBuilding.GetComponent<CannonScript_1>())
		{
			newBuilding.GetComponent<CannonScript_1>().gunDelay = delay;
			newBuilding.GetComponent<CannonScript_1>().health = health;
		}
	}
}
