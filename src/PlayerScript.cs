/*
 * Runs the player ship. On Awake it sets health and shield from values returned by
 * X.getNormeraPrimaryStat, removes unequipped parts from the model and picks the gun audio clip.
 * Each Update then advances the power-up timers, the plus-one rage energy drain, shield
 * regeneration after a hit delay, and the crash fall once the shared game-over flag is set. Damage
 * enters through hit, and health reaching zero calls gameOver, which starts the explosion
 * coroutine that saves totals, opens the result window and finally freezes both time scales. State
 * shared with the rest of the game goes through the CommonScript instance and the main camera's
 * cameraScript.
 */
using UnityEngine;
using System;
using System.Collections;

public class PlayerScript : MonoBehaviour, IDamageable<float> {
	
	public GameObject explode;
	[HideInInspector]
	public LayerMask hitMask;
	[HideInInspector]
	public float max_health = 500f;
	[HideInInspector]
	public float health = 500f;
	[HideInInspector]
	public float max_shield = 500f;
	[HideInInspector]
	public float shield = 0f;
	[HideInInspector]
	public float rageEnergy = 500f;
	[HideInInspector]
	public float max_rageEnergy = 500f;
	[HideInInspector]
	public float overcharge = 0f;
	[HideInInspector]
	public float max_overcharge = 500f;
	/// <summary>
	/// Starting speed of the crash fall. updateGameOver raises it by 640 per unit of scaledDelta,
	/// and continueGame puts it back to 750.
	/// </summary>
	private float fallSpeed = 750f;
	/// <summary>
	/// Rage energy drained per unit of scaledDelta in plus-one mode, so a full 500 lasts two units
	/// once energyDecDelay has run out.
	/// </summary>
	private float rageEnergyDec = 250f;	
	/// <summary>
	/// Set to 2 while rapid fire runs and back to 1 when it ends; shotScale likewise goes to 6 and
	/// back to 1.
	/// </summary>
	public float dmgMultiplier = 1f;
	public float shotScale = 1f;
	[HideInInspector]
	public float hitCounter = 0f;
	
	public GameObject corpse;
	public AudioClip[] glassClips;
	
	private RaycastHit rayHit;
	/// <summary>
	/// Seconds left before shield regeneration resumes; each hit sets it to 2.
	/// </summary>
	private float lastHit = 0f;
	private cameraScript camScript;
	private float lastBuildingHit;
	
	/// <summary>
	/// Returned by the special-weapon getters and cleared by resetSpecial.
	/// </summary>
	private float specialWeapon = 0f;
	private bool specialCharged = false;
	
	[HideInInspector]
	public Transform _transform;
	[HideInInspector]
	public Transform _aim;
	private CommonScript _cmn;	
	
	[HideInInspector]
	public bool activeGuns;
	
	//guns damage
	[HideInInspector]
	public float gun1dmg;
	[HideInInspector]
	public float gun2dmg;
	[HideInInspector]
	public float gun3dmg;
	[HideInInspector]
	public float missileDmg;
	
	private GameObject trails;
	private AudioSource[] audioSource;

	#region power ups
		
	/// <summary>
	/// The rapid fire timer runs on player-scaled time, the slow motion timer on Time.deltaTime,
	/// and hpToAdd is the healing still queued for updateHealing.
	/// </summary>
	private float rapidFireDuration = 0f;
	private float slowMotionDuration = 0f;
	private float hpToAdd = 0f;

	#endregion
	
	
	/// <summary>
	/// Pause of the rage drain after a heal; heal sets it to 0.5.
	/// </summary>
	public float energyDecDelay = 0f;
	
	void Start () {

	}
	
	/// <summary>
	/// Health is a base of 200 plus the three armor stats, while shield is only the sum of the
	/// three shield stats, so with no shields it is 0. Both start full.
	/// </summary>
	private void InitHP()
	{
		max_health = 200f;
		max_health += X.getNormeraPrimaryStat(X.EquipItem.Armor_Cabin);
		max_health += X.getNormeraPrimaryStat(X.EquipItem.Armor_Wings);
		max_health += X.getNormeraPrimaryStat(X.EquipItem.Armor_Motor);
		
		health = max_health;
		
		max_shield = 0f;
		max_shield += X.getNormeraPrimaryStat(X.EquipItem.Shields_Front);
		max_shield += X.getNormeraPrimaryStat(X.EquipItem.Shields_Edge);
		max_shield += X.getNormeraPrimaryStat(X.EquipItem.Shields_Top);
		
		shield = max_shield;
	}
	
	public void initGuns()
	{
		gun1dmg = X.getNormeraPrimaryStat(X.EquipItem.Plasma);
		gun2dmg = X.getNormeraPrimaryStat(X.EquipItem.Minigun);
		gun3dmg = X.getNormeraPrimaryStat(X.EquipItem.Laser);
		missileDmg = X.getNormeraPrimaryStat(X.EquipItem.Rockets);
	}
	
	/// <summary>
	/// Destroys the model children under raketa_low that do not match the equipment, treating level
	/// -1 as not equipped. Each named child must exist, because .gameObject on a missing child
	/// throws.
	/// </summary>
	private void initModel()
	{
		string modelPath = "raketa_low/";
		
		// Without motor armor, all three armored motors go, and only the bare motor matching the
		// engine level stays (0, 1, anything else); for example, engine level 1 keeps motor_2.
		if(X.getNormeraItemLevel(X.EquipItem.Armor_Motor) == -1)	// first armor set
		{
			Destroy(_transform.FindChild(modelPath + "motor_1_armor").gameObject);
			Destroy(_transform.FindChild(modelPath + "motor_2_armor").gameObject);
			Destroy(_transform.FindChild(modelPath + "motor_3_armor").gameObject);
			
			if(X.getNormeraItemLevel(X.EquipItem.Engines) == 0)	// first engine
			{
				Destroy(_transform.FindChild(modelPath + "motor_2").gameObject);
				Destroy(_transform.FindChild(modelPath + "motor_3").gameObject);
			}
			else if(X.getNormeraItemLevel(X.EquipItem.Engines) == 1)	// second engine
			{
				Destroy(_transform.FindChild(modelPath + "motor_1").gameObject);
				Destroy(_transform.FindChild(modelPath + "motor_3").gameObject);
			}
			else	// third engine
			{
				Destroy(_transform.FindChild(modelPath + "motor_1").gameObject);
				Destroy(_transform.FindChild(modelPath + "motor_2").gameObject);
			}
		}
		else	// bigger armor sets
		{
			// With motor armor, the bare motors go, and only the armored motor matching the engine
			// level stays.
			Destroy(_transform.FindChild(modelPath + "motor_1").gameObject);
			Destroy(_transform.FindChild(modelPath + "motor_2").gameObject);
			Destroy(_transform.FindChild(modelPath + "motor_3").gameObject);
			
			if(X.getNormeraItemLevel(X.EquipItem.Engines) == 0)	// first engine
			{
				Destroy(_transform.FindChild(modelPath + "motor_2_armor").gameObject);
				Destroy(_transform.FindChild(modelPath + "motor_3_armor").gameObject);
			}
			else if(X.getNormeraItemLevel(X.EquipItem.Engines) == 1)	// second engine
			{
				Destroy(_transform.FindChild(modelPath + "motor_1_armor").gameObject);
				Destroy(_transform.FindChild(modelPath + "motor_3_armor").gameObject);
			}
			else	// third engine
			{
				Destroy(_transform.FindChild(modelPath + "motor_1_armor").gameObject);
				Destroy(_transform.FindChild(modelPath + "motor_2_armor").gameObject);
			}
		}
		
		// guns
		if( X.getNormeraItemLevel(X.EquipItem.Laser) == -1 )
		{
			Destroy(_transform.FindChild(modelPath + "guns_laser").gameObject);	
		}			
		if( X.getNormeraItemLevel(X.EquipItem.Minigun) == -1 )
		{
			Destroy(_transform.FindChild(modelPath + "guns_minigun").gameObject);			
		}		
		if( X.getNormeraItemLevel(X.EquipItem.Plasma) == -1 )
		{
			Destroy(_transform.FindChild(modelPath + "guns_plasma").gameObject);
		}
		if( X.getNormeraItemLevel(X.EquipItem.Rockets) == -1 )
		{
			Destroy(_transform.FindChild(modelPath + "guns_rockets").gameObject);
		}
		
		// armors
		if( X.getNormeraItemLevel(X.EquipItem.Armor_Cabin) < 0 )
		{
			Destroy(_transform.FindChild(modelPath + "cabin_armor_1").gameObject);	
		}

		if( X.getNormeraItemLevel(X.EquipItem.Armor_Cabin) < 1 )
		{
			Destroy(_transform.FindChild(modelPath + "cabin_armor_2").gameObject);	
		}		

		if( X.getNormeraItemLevel(X.EquipItem.Armor_Cabin) < 2 )
		{
			Destroy(_transform.FindChild(modelPath + "cabin_armor_3").gameObject);	
		}
		
		if( X.getNormeraItemLevel(X.EquipItem.Armor_Wings) < 0 )
		{
			Destroy(_transform.FindChild(modelPath + "wings_armor_1").gameObject);	
		}
		
		if( X.getNormeraItemLevel(X.EquipItem.Armor_Wings) < 1 )
		{
			Destroy(_transform.FindChild(modelPath + "wings_armor_2").gameObject);	
		}
		
		if( X.getNormeraItemLevel(X.EquipItem.Armor_Wings) < 2 )
		{
			Destroy(_transform.FindChild(modelPath + "wings_armor_3").gameObject);	
		}
		
		// Clip 0 is for minigun only, 1 for laser only and 2 for both; with neither gun, no clip
		// is set.
		if(X.getNormeraItemLevel(X.EquipItem.Minigun) != -1 && X.getNormeraItemLevel(X.EquipItem.Laser) == -1)
		{
			_cmn.camScript.setPlayerAudioClip(0);
		}
		else if(X.getNormeraItemLevel(X.EquipItem.Minigun) == -1 && X.getNormeraItemLevel(X.EquipItem.Laser) != -1)
		{
			_cmn.camScript.setPlayerAudioClip(1);
		}
		else if(X.getNormeraItemLevel(X.EquipItem.Minigun) != -1 && X.getNormeraItemLevel(X.EquipItem.Laser) != -1)
		{
			_cmn.camScript.setPlayerAudioClip(2);
		}
	}
	
	public bool isActive()
	{
		return true;
	}
	
	/// <summary>
	/// References are cached before the init calls, because initModel needs _transform and _cmn.
	/// </summary>
	void Awake()
	{
		this._transform = base.transform;
		this._aim = this._transform.FindChild("aim");
		this.camScript = Camera.main.gameObject.GetComponent<cameraScript>();
		this._cmn = CommonScript.Instance;
		
		this.InitHP();
		this.initGuns();
		this.initModel();
		
		trails = base.transform.FindChild("trail").gameObject;
		audioSource =  base.gameObject.GetComponents<AudioSource>();
	}
	
// damage player
	public void hit(float dmg)
	{
		// Ignored once the round has ended. Each hit restarts the 2-second regeneration delay and
		// the 0.1-second hit flash.
		if (!_cmn.endOfRound)
		{
			hitCounter = 0.1f;
			lastHit = 2f;
			
			// if health > 0 play sound!!
			if(health > 0f)
			{
				// The glass sound plays only while health is above zero, so hits after death are
				// silent.
				_cmn.playSound(glassClips[UnityEngine.Random.Range(0, glassClips.Length)], 1f);
			}
	
			// In plus-one mode, damage only drains rage energy and leaves health alone; rage
			// energy at 0 or below deactivates the special.
			if(_cmn.plus1Design)
			{
				rageEnergy -= dmg;
				
				if(rageEnergy <= 0f)
				{
					_cmn.deactivateSpecial();
				}
			}
			else
			{
				camScript.shake = 0.5f;
				camScript.shakeScale = 5;
				
				// A damage of -1 clears the shield and uses current health as the damage, so
				// health drops to exactly 0.
				if(dmg == -1f)
				{
					shield = 0f;
					dmg = health;
				}
				
				if(shield <= 0)
				{
					health -= dmg;
					_cmn.glass.updateCracks(health, max_health);
					if(health <= 0)
					{
						gameOver();
					}
				}
				else
				{
					// Damage beyond the shield carries into health. A shield of 30 hit for 50
					// drops to -20, health loses 20 and the shield is set to 0.
					shield -= dmg;
					if(shield < 0f)
					{
						health += shield;
						shield = 0f;
						_cmn.glass.updateCracks(health, max_health);
						if(health <= 0)
						{
							gameOver();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Puts the ship back at its local origin with full health and shield and restores the fall
	/// speed and music volume.
	/// </summary>
	public void continueGame()
	{
		CommonScript.Instance.musicVolume = 0.5f;		
		corpse.SetActive(false);
		_transform.localPosition = Vector3.zero;
		_transform.localRotation = Quaternion.Euler(Vector3.zero);
		health = max_health;
		shield = max_shield;
		fallSpeed = 750f;
	}
	
	/// <summary>
	/// Clamps to max_health, refreshes the glass cracks and plays the attached particle system.
	/// </summary>
	public void addHp(float val)
	{
		health += val;
		if(health > max_health)
		{
			health = max_health;
		}
		
		_cmn.glass.updateCracks(health, max_health);
		gameObject.particleSystem.Play();
	}
	
	public void addShield(float val)
	{
		shield += val;
		if(shield > max_shield)
		{
			shield = max_shield;
		}
	}

//game over
	void gameOver()
	{
		// The guard makes the crash run only once, even when several hits land after health
		// reaches zero.
		if (!_cmn.gameOver)
		{
			// Time scale and game speed return to 1 and slow motion ends, so the crash is not slowed
			// by an active slow-motion power-up.
			_cmn.setTimeScale(1f);
			slowMotionDuration = 0f;
			_cmn.setGameTimeScale(1f);
			_cmn.playSound(audioSource[0]);
			
			CommonScript.Instance.musicVolume = 0f;
			corpse.SetActive(true);
			health = 0;
			camScript.shake = 0.1f;
			camScript.shakeScale = 3f;
			_cmn.gameOver = true;
			
			camScript.player_gun.SetActive(false);
			
			StartCoroutine(playerExplosion());
		}
	}
	
	/// <summary>
	/// Turning the trail on is immediate, while turning it off waits 0.2 seconds in the coroutine
	/// of the same name.
	/// </summary>
	public void activateTrail(bool active)
	{
		if(!active)
		{
			StartCoroutine(activateTrail());
		}
		else
		{
			trails.SetActive(true);
		}
	}
	
	
	void OnTriggerEnter( Collider collision )
	{	
	}
	
	void OnCollisionEnter(Collision collision)
	{
		
	}
	
	void OnCollisionExit(Collision collision)
	{
		
	}
	
	void Update() 
	{
		updatePlus1();
		updateHealing();
		updateShotScale();
		updateSlowMotion();
		
		// The shield regenerates only after the hit delay, outside plus-one mode and before game
		// over. It gains max_shield / PlayerData.shieldRegen per unit of scaledDelta, so an empty
		// shield refills in PlayerData.shieldRegen units.
		if(lastHit > 0)
		{
			lastHit -= Time.deltaTime;
		}
		else
		{
			if(!_cmn.plus1Design)
			{
				if(shield < max_shield && !_cmn.gameOver)
				{
					shield += _cmn.scaledDelta * this.max_shield /  PlayerData.shieldRegen;
					if(shield > max_shield)
					{
						shield = max_shield;
					}
				}
			}
		}
		
		if(hitCounter > 0)
		{
			this.hitCounter -= Time.deltaTime;
			if(this.hitCounter <= 0)
			{
				this.hitCounter  = 0;
			}
		}
		
		if(_cmn.gameOver)
		{
			updateGameOver();
		}
	}
	
	/// <summary>
	/// The ship drops by half the fall speed per unit of scaledDelta, while forward movement and
	/// roll scale with scaledDelta squared and speed up as fallSpeed grows.
	/// </summary>
	void updateGameOver()
	{
		fallSpeed += _cmn.scaledDelta * 640f;
		_transform.position = new Vector3(_transform.position.x, _transform.position.y - fallSpeed/2f * _cmn.scaledDelta, _transform.position.z);
		_transform.Translate(0, 0, _cmn.scaledDelta * fallSpeed*130f * _cmn.scaledDelta);
		_transform.Rotate(0, 0, _cmn.scaledDelta * fallSpeed*7f * _cmn.scaledDelta);
	}
		

//plus 1 rules
	private void updatePlus1()
	{
		// The drain waits while energyDecDelay counts down in player-scaled time. With rage at 0,
		// deactivateSpecial is called every frame.
		if(_cmn.plus1Design)
		{			
			if(energyDecDelay > 0f)
			{
				energyDecDelay -= _cmn.playerScaledDelta;
			}
			else if(rageEnergy > 0f)
			{
				rageEnergy -= rageEnergyDec * _cmn.scaledDelta;
			}
			else
			{
				_cmn.deactivateSpecial();
			}
		}
	}
	
//rapid fire
	private void updateShotScale()
	{
		if(rapidFireDuration > 0f)
		{
			dmgMultiplier = 2f;
			shotScale = 6f;
			// The timer counts Time.deltaTime times playerTimeScale, so a player time scale of 0
			// stops it.
			rapidFireDuration -= Time.deltaTime * _cmn.playerTimeScale;
			if(rapidFireDuration <= 0f)
			{
				dmgMultiplier = 1f;
				shotScale = 1f;
				rapidFireDuration = 0f;
			}
		}
	}
	
	public void activateRapidFire(float _duration)
	{
		this.rapidFireDuration = _duration;
	}
	
//slow motion
	private void updateSlowMotion()
	{
		// The game time scale is set to 0.4 every frame while the timer runs and back to 1 when it
		// ends.
		if(slowMotionDuration > 0f)
		{
			_cmn.setGameTimeScale(0.4f);
			slowMotionDuration -= Time.deltaTime;
			if(slowMotionDuration <= 0f)
			{
				slowMotionDuration = 0f;
				_cmn.setGameTimeScale(1f);
			}
		}
	}
	
	public void activateSlowMotion(float _duration)
	{
		this.slowMotionDuration = _duration;
	}
	
//healing over time
	private void updateHealing()
	{
		// Each frame moves playerTimeScale HP from the queue into health, and the last step adds
		// only the remainder. With 2.5 queued at scale 1, the frames add 1, 1 and 0.5.
		if(hpToAdd > 0)
		{
			float hpAdd = 1f * _cmn.playerTimeScale;
			
			if(hpAdd > hpToAdd)
			{
				this.health += hpToAdd;
				hpToAdd = 0f;
				
				if(health > max_health)
				{
					health = max_health;
				}
			}
			else
			{
				this.health += hpAdd;
				hpToAdd = hpToAdd - hpAdd;
				
				if(health > max_health)
				{
					health = max_health;
				}
			}
		}
	}
	
	/// <summary>
	/// In plus-one mode, rage above its maximum spills into overcharge, which is capped: rage 450
	/// healed by 100 becomes 500 with 50 overcharge. Otherwise the amount is queued for
	/// updateHealing.
	/// </summary>
	public void heal(float _amount)
	{
		if(_cmn.plus1Design)
		{
			rageEnergy += _amount;
			energyDecDelay = 0.5f;
			
			
			if(rageEnergy > max_rageEnergy)
			{
				overcharge += rageEnergy - this.max_rageEnergy;
				rageEnergy = max_rageEnergy;
			}
			
			if(overcharge > max_overcharge)
			{
				overcharge = max_overcharge;
			}
		}
		else
		{
			hpToAdd += _amount;
		}
	}
	
	//special weapon getters
	public float getSpecialWeaponCharge()
	{
		return specialWeapon;
	}
	
	public bool isSpecialCharged()
	{
		return specialCharged;
	}
	
	public void resetSpecial()
	{
		specialWeapon = 0f;
		specialCharged = false;
	}
	
	public void stopCollide()
	{

	}
	
	public Vector2 getScreenPos()
	{
		return this.camScript.playerPos;
	}
		

	// timers for player
		
	IEnumerator activateTrail()
	{
		yield return new WaitForSeconds(0.2f);
		trails.SetActive(false);
	}
	
	/// <summary>
	/// Spawns 13 explosions up to 400 units off on each axis, 0.24 to 0.399 seconds apart because
	/// the integer Random.Range excludes 400.
	/// </summary>
	IEnumerator playerExplosion()
	{		
		float randomPos = 400f;
		
		for (int i = 0; i < 13; i++)
		{
			Vector3 _pos = _transform.position;
			
			_cmn.addExplosion(new Vector3(_pos.x + UnityEngine.Random.Range(-randomPos, randomPos), _pos.y + UnityEngine.Random.Range(-randomPos, randomPos), _pos.z + UnityEngine.Random.Range(-randomPos, randomPos)), 2000f, ExplosionType.ENEMY_01);
			
			yield return new WaitForSeconds(UnityEngine.Random.Range(240, 400)/1000f);
			
			// After the ninth explosion, round kills and coins go into the totals, which are saved
			// before the result window opens.
			if (8 == i)
			{
				X.i.totalKills += _cmn.enemiesKilled;
				X.i.totalCoins += _cmn.coinsCollected;
				
				X.saveData();
				X.createNormeraResultWindow(_cmn, false, _cmn.coinsCollected, X.i.totalCoins, _cmn.enemiesKilled, X.i.totalKills, _cmn.structuresDestroyed);
				
                _cmn.playSound(audioSource[1]);
				_cmn.silent = true;
			}
		}
		
		// Once all explosions are done, game and player time both freeze.
		_cmn.setGameTimeScale(0f);
		_cmn.setPlayerTimeScale(0f);
	}
	
	
	public float getCollisionDamage()
	{
		return PlayerData.playerCollisionDmg;		
	}
	
}
