using UnityEngine;
using System.Collections.Generic;

public class WaveManager : MonoBehaviour {

	#region Member Variables
	[HideInInspector]
	public bool winOnDisable = false;

	/// <summary>
	/// enemy and enemyScript are kept parallel; an enemy's id is its index in both lists.
	/// </summary>
	private List<GameObject> enemy = new List<GameObject>();
	private List<EnemyScript> enemyScript = new List<EnemyScript>();
	private WaveType waveType;
	private float waveSpeed;
	private float waveSpacing;
	private bool follow = false;
	private bool regroup = false;
	private int lastCount;
	private int health;
	private BonusType bonusType;
	private GestureStruct [] gestures;
	[HideInInspector]
	public int formationId = -1;
	private LifeTime lifeTime;
	private bool playerDestroy = true;
	private Vector3 [] gestureNode;
	
	private CommonScript _cmn;

	#endregion

	#region Unity Method
	void Awake (){
		_cmn = CommonScript.Instance;
	}
	
	// Update is called once per frame
	void Update () {
		
		gameObject.transform.Translate(0.0f,0.0f, -(_cmn.speed * waveSpeed));

	}
	
	/*
	 * Method called by WaveScript so that our wave manager is not active
	 * until the wave is visible
	 */
	void OnEnable()	{
	}
	#endregion
	
	/*
	 * This method sets the wave formation type
	 */
	public void setType(WaveType type){
		waveType = type;		
	}
	
	/*
	 * This method sets the speed of the enemies
	 */
	public void setSpeed(float speed){
		waveSpeed = speed;		
	}
	
	/**
	 * Add the enemies to this wave so that they can be orrected as a wave.
	 */
	public void addEnemy(GameObject _enemy){
	
		// Counts toward the global enemy total on every add, including duplicates of the same
		// object.
		_cmn.totalEnemies++;

		enemyScript.Add(_enemy.GetComponent<EnemyScript>());
		// The id equals the new enemy's index, since it is set before enemy.Add.
		enemyScript[enemyScript.Count-1].setId(enemy.Count);
		enemyScript[enemyScript.Count-1].addManager(this);
		enemyScript[enemyScript.Count-1].formationID = formationId;
		// Health is scaled from the base health, so setHealth must be called before the first
		// addEnemy.
		enemyScript[enemyScript.Count-1].setHealth((int) _cmn.getScaledValue(health,PlayerData.healthScaleStart,
			PlayerData.healthScalePercentage));
		enemyScript[enemyScript.Count-1].setWaveSpeed(waveSpeed);
		
		// Alternates sign by position: the first enemy gets -1, the second 1, the third -1, and so
		// on.
		if( (enemy.Count + 1) % 2 == 0) {
			enemyScript[enemyScript.Count-1].interlaceVal = 1;
		}else {
			enemyScript[enemyScript.Count-1].interlaceVal = -1;
		}
		
		if(gestures != null)
			enemyScript[enemyScript.Count-1].setGestures(gestures);
		enemyScript[enemyScript.Count-1].setLifeTime(lifeTime);
		
		enemy.Add(_enemy);
		// lastCount tracks living enemies; RemoveEnemy counts it down to trigger the end of the
		// round.
		lastCount = enemy.Count;
		refreshIDs();
	}
	
	/**
	 * Remove the enemy of the wave and refresh the ID's
	 */
	public void RemoveEnemy(int _id){
		// Out-of-range ids still decrement lastCount below, so each enemy must report its removal
		// only once.
		if(_id < enemy.Count) {
			if( enemy.Count == 1 && playerDestroy && bonusType !=  BonusType.NONE) {
			}
			enemy.RemoveAt(_id);
			if(_id < enemyScript.Count) {
				enemyScript.RemoveAt(_id);
			}
		}
		refreshIDs();
		lastCount --;
		// The round ends only for managers flagged by their WaveScript, when the count reaches
		// exactly zero.
		if( lastCount == 0 && winOnDisable) {
			_cmn.EndRound();
		}
	}
	
	/**
	 * Update ID's of all enemies in the wave, 
	 * this happens when once enemy has died so that the other enemies change 
	 * their ID to their actual posiition in the array.
	 */
	public void refreshIDs(){
		
		// Runs over enemy.Count and assumes enemyScript has at least as many entries.
		for(int i=0;i<enemy.Count;i++){
			enemyScript[i].setId(i);
		}
	}
	
	
	public void setFollow(bool _follow) {
		follow = _follow;
	}
	
	public void setRegruping(bool _regroup) {
		regroup = _regroup;
	}
	
	public void setPlayerDestroy(bool _destroy) {
		playerDestroy = _destroy;
	}
	
	public void setHealth(int _health) {
		health = _health;
	}
	
	public void setBonus(BonusType _bonus) {
		bonusType = _bonus;
	}
	
	public void setGestures(GestureStruct [] _gestures) {
		gestures = _gestures;
		// Every node starts at -9999 on each axis, a value far outside the play area, so it reads
		// as "not yet placed".
		gestureNode = new Vector3[_gestures.Length];
		for(int i=0;i<gestureNode.Length;i++){			
			gestureNode[i] = new Vector3(-9999.0f,-9999.0f,-9999.0f);
		}
	}
	
	public void setWaveSpacing(float _spacing) {
		waveSpacing = _spacing;
	}
	
	public void setLifeTime(LifeTime _lifeTime) {
		lifeTime = _lifeTime;
	}
	
	/*
	 * Sort the array of enemies sent to this wave manager, not used currently.
	 */
	public void sortByX () {
	}
	
	/// <summary>
	/// id indexes the gesture array and must be below the length passed to setGestures.
	/// </summary>
	public Vector3 getGestureNode(int id) {
		return gestureNode[id];
	}
	
	public void setGestureNode(int id,Vector3 _node) {
		gestureNode[id] = _node;
	}
}
