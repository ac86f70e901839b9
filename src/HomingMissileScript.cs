/*
 * Moves a pooled missile that steers toward an enemy target chosen through TargetManager or toward
 * the player, and removes itself on contact or after four seconds. Awake caches the child objects
 * and randomizes aim and speed, and OnEnable picks a new target each time the object is reused.
 * Update turns the missile with a Slerp toward a helper child that looks at the target, moves it
 * forward and calls checkHit. Destroy runs as a coroutine that plays an explosion, hides the
 * model, waits a second and then disables the object; isRunning keeps a second Destroy from
 * starting while one is pending.
 */
using UnityEngine;
using System.Collections;

public class HomingMissileScript : MonoBehaviour {

	public float speed = 130f;
	public float aim = 0.05f;
	public TargetType missile_target;
	public int targetID = -1;
	[HideInInspector]
	public Transform target;
	public bool active= true;
	private float lifeTime = 0.0f;
	GameObject target_direction;
	float collideDelta = 400;
	private RaycastHit rayHit;
	Transform _transform;
	CommonScript _cmn;
	GameObject _trailObject;
	public bool smoke = true;
	GameObject model;
	ParticleSystem trailParticles;
	float defaultEmitt;
	TrailRenderer _trail;
	private float activeTime = 0.0f;
	bool destroyed = false;
	TargetManager _manager;

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable(){

		// Repeats the target choice from Awake, because a reused object gets Awake only once.
		if(missile_target == TargetType.ENEMY){
			targetID = TargetManager.Instance.getTarget();
			if(targetID != -1){
				target = _manager.getTargetTransform(targetID);
			}
		}else if(missile_target ==TargetType.PLAYER){
			target = _cmn.playerScript._transform;

		}


		model.SetActive(true);
		destroyed = false;
		active = true;
		activeTime = 0.0f;
	}

	void OnDisable(){
		targetID = -1;
		active = false;
	}

	// Awake is called when the script instance is being loaded.
	void Awake () {

		_manager = TargetManager.Instance;
		aim += Random.Range(-0.02f, 0.02f);

		// Speed is scaled by a random 0.9 to 1.1 and then by 100, so the default 130 lands between
		// 11700 and 14300 before the 0 to 49 added below.
		speed = speed * Random.Range(0.9f, 1.1f)*100;
		_cmn = CommonScript.Instance;
		_transform = this.transform;


		if(missile_target == TargetType.PLAYER){
			target =  _cmn.playerScript._transform;
		}else if(missile_target == TargetType.ENEMY){

			targetID = TargetManager.Instance.getTarget();

			if(targetID != -1){
				target = _manager.getTargetTransform(targetID);
			}

		}

		_trailObject = this.gameObject.transform.FindChild("trail").gameObject;
		target_direction = this.gameObject.transform.FindChild("target_direction").gameObject;
		model = this.gameObject.transform.FindChild("missle").gameObject;

		trailParticles = this.gameObject.transform.FindChild("trail").gameObject.GetComponent<ParticleSystem>();
		_trail = this.gameObject.transform.FindChild("trail").gameObject.GetComponent<TrailRenderer>();

		defaultEmitt = trailParticles.emissionRate;

		if(!smoke){
			trailParticles.emissionRate = 0.0f;
		}
		speed += Random.Range(0, 50);
		target_direction.transform.rotation= _transform.rotation;
	}//void awake



	
	float scaledDelta;
	bool isRunning = false;
	// Update is called once per frame
	void Update () {

		if(!isRunning){
			if(missile_target == TargetType.ENEMY){
				scaledDelta = Time.deltaTime * CommonScript.Instance.playerTimeScale;
			}else{
				scaledDelta = Time.deltaTime * CommonScript.Instance.playerTimeScale;
			}
			
			if(missile_target == TargetType.ENEMY){
				
				// A target that went inactive is dropped, so a new one is requested in the same
				// frame.
				if(targetID > -1 && !_manager.targets[targetID].script.isActive()){
					targetID = -1;
				}
				
				if(targetID == -1){
					targetID = TargetManager.Instance.getTarget();
					if(targetID != -1){
						target = _manager.getTargetTransform(targetID);

					}
				}
				
				if( _trail && lifeTime < 0.5f)
				{
					
					// The trail lengthens with age during the first half second and is then held
					// at 0.5.
					_trail.time = this.lifeTime-0.1f;
				}else if(_trail){
					_trail.time = 0.5f;
				}
				
				
				if(targetID > -1 && _manager.isActive(targetID)){
					if(target && !destroyed){
						target_direction.transform.LookAt(target);
						_transform.rotation = Quaternion.Slerp(_transform.rotation, target_direction.transform.rotation, aim * Time.timeScale* CommonScript.Instance.gameTimeScale);
						
						_transform.Translate(0, 0, speed * scaledDelta);
						if(!isRunning){
							checkHit();
						}
					}
				}else{
					
					_transform.Translate(0, 0, speed * scaledDelta);
				}
				
			}//player
						else if(missile_target == TargetType.PLAYER){
				
				// Steering toward the player strengthens over the first 1.5 seconds with a factor
				// of lifeTime/2, then weakens as (3-lifeTime)/2, reaching zero at 3. After 1.5 the
				// helper stops re-aiming, so the missile curves toward where the player was.
				if(lifeTime < 1.5f){
					target_direction.transform.LookAt(target);
					_transform.rotation = Quaternion.Slerp(_transform.rotation, target_direction.transform.rotation, aim * Time.timeScale* CommonScript.Instance.gameTimeScale*lifeTime/2);
					_transform.Translate(0, 0, speed * scaledDelta);
					
				}else{
					
					_transform.rotation = Quaternion.Slerp(_transform.rotation, target_direction.transform.rotation, aim * Time.timeScale* CommonScript.Instance.gameTimeScale*(3-lifeTime)/2);
					_transform.Translate(0, 0, speed * scaledDelta);
					
				}
				
				if(!isRunning){
					checkHit();
				}
				
			}//enemy missle
			
			lifeTime += scaledDelta;
			
			
			
			if(lifeTime > 4.0f){
				
				if(!isRunning){
					StartCoroutine(Destroy(true));
				}
				
			}
		}
	}//update


	void checkHit(){
		if(missile_target == TargetType.ENEMY){
			if(collide(target)){
				

				_manager.hitTarget(targetID);
				_manager.unlockTarget(targetID);
				if(!isRunning){
					StartCoroutine(Destroy(false));
				}
			}
		}else if(missile_target == TargetType.PLAYER){
			if(collide(target)){


				_cmn.playerScript.hit(_cmn.getScaledValue(PlayerData.missileDmg,  PlayerData.damageScaleStart, PlayerData.damageScalePercentage)); ;
				if(!isRunning){
					StartCoroutine(Destroy(false));
				}
			}
		}
	}//checkHit



	 bool collide(Transform _t){
		
		// Contact is a box test: each axis must be within collideDelta (400) of the target.
		if(Mathf.Abs(_transform.position.x -_t.position.x) < collideDelta &&
		   Mathf.Abs(_transform.position.y -_t.position.y) < collideDelta &&
		   Mathf.Abs(_transform.position.z -_t.position.z) < collideDelta ){
			return true;
		}
		
		return false;
		
		
	}

	IEnumerator Destroy(bool timeout){
		if(active){
			isRunning = true;
			
			
			if(!timeout){
				
				_cmn.addExplosion(_transform.position, 0.5f, ExplosionType.FRAGMENT);
			}else{
				// A hit makes a FRAGMENT explosion and a timeout makes an ENEMY_02 one.
				_cmn.addExplosion(_transform.position, 2500+Random.Range(0, 500), ExplosionType.ENEMY_02);
				
			}
			
			destroyed = true;
			
			trailParticles.emissionRate = 0.0f;
			model.SetActive(false);
			
			// The wait keeps the object alive for a second while the model is hidden; emission is
			// restored afterwards for the next reuse.
			yield return new WaitForSeconds(1.0f);
			
			if(smoke)
				
			{
				trailParticles.emissionRate = defaultEmitt;
				
			}
			if(_trail)
			{
				_trail.time = 0.0f;
				
			}
			active = false;
			// A hit has freed its target already; a timed-out missile frees it here.
			if(timeout){
				_manager.unlockTarget(targetID);
			}
			
				gameObject.SetActive(false);
			
			this.lifeTime =0.0f;
			targetID = -1;
			isRunning = false;
		}
		
	}
}//Homingmissile
