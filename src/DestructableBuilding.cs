/*
 * A damageable structure counted in shared totals when it awakes. Each enable resets health to
 * max_hp and hides the gun, which turns on after gunDelay seconds of scaled time. Hits count only
 * while the last screen position computed in Update is on screen. A nonlethal hit flashes the
 * Diffuse materials. A lethal hit runs a destruction sequence: camera shake, explosions, a
 * model-to-corpse swap, spawned coins and counter updates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DestructableBuilding : MonoBehaviour, IDamageable<float> {

	public GameObject model;
	public GameObject corpse;
	public GameObject gun;
	public GameObject explosion_position;

	public float gunDelay;

	/// <summary>
	/// OnEnable copies this into health, so setHP must run before the object is enabled to take
	/// effect.
	/// </summary>
	private float max_hp = 1500;
	private float activeTime;
	
	private Vector2 screenPos;
	
	private Transform _transform;
	private CommonScript _cmn;
	
	private bool active;
	

	public string explosion_sound;
	private float health;
	
	List<Material> model_materials;
	List<Material> model_ilumin_materials;

	List<Color> model_ilumin_original_colors;
	
	List<Color> model_original_colors;
	
	bool isRunning = false;
	
	
	bool destroyPrepinac = false;
	
	public DestructableBuilding() {
	}

	void Awake() {
			_transform = transform;
			_cmn = CommonScript.Instance;
		
			initModelMaterials();
		
			// Paired with structuresDestroyed, which is incremented at the end of Destroy.
			_cmn.totalStructures++;
	}

	public void setHP(float _hp) {
		max_hp = _cmn.getScaledValue(_hp, PlayerData.healthScaleStart,PlayerData.healthScalePercentage);
	}

	void Start () {

	}
	
	void OnEnable () {
			
			
			// Nastavi se ze za gunDelay se nabije pulsar a od teto doby bude schopen strilet na hrace
			
			activeTime = 0;
			
			if(gun) {
				gun.SetActive(false);
			}
				
			active = true;

			health = max_hp;
	}
	
	void OnDisable() {
			active = false;
	}
	
	// Update is called once per frame
	void Update () {
		
			// Counting stops once activeTime passes gunDelay, so the gun is switched on at most
			// once per enable, and never during destruction.
			if(health > 0 && activeTime <= gunDelay) {
				activeTime += _cmn.scaledDelta;
				
			
				
				if(activeTime > gunDelay && !destroyPrepinac && gun) {
				
					gun.SetActive(true);
					
				}
				
				
			}
			
			// hit reads this cached value, so on-screen tests lag by up to a frame.
			screenPos = Camera.main.WorldToScreenPoint(_transform.position);
		
	}
	
	void initModelMaterials() {
		model_materials = CommonScript.getObjectMaterials(gameObject, "Diffuse");
	
		
		// Original colors are stored in the same order as model_materials, so setOriginalColors
		// can restore them by index.
		model_original_colors = new List<Color>();
		
		model_original_colors.Clear();
		
		for(int i = 0; i < model_materials.Count; i++) {
				model_original_colors.Add(model_materials[i].color);
		}
	}
	
	void setOriginalColors() {
		for(int i = 0; i < model_materials.Count; i++) {
			model_materials[i].SetColor("_Color", model_original_colors[i]);
		}  
	}
	
	
	
	
	void setBlinkColors() {
			for(int i = 0; i < model_materials.Count; i++) {
				model_materials[i].color = _cmn.blinkColor;
			} 
	}

	/// <summary>
	/// Sets every material to blinkColor for 0.1 s, then restores the stored colors.
	/// </summary>
	IEnumerator Blink() {
		isRunning = true;
		setBlinkColors();
		yield return new WaitForSeconds(.1f);
		
		setOriginalColors();
		
		isRunning = false;
		
		
	}
	
	public void hit (float dmg) {
		if(_cmn.isPointInScreen(screenPos)) {
			health -= dmg;
			
			// StartCoroutine runs Destroy up to its first yield at once, so destroyPrepinac is
			// already true for any later hit in the same frame. Those hits go to Blink instead.
			if(health <= 0 && !destroyPrepinac) {
				// combo managment - buildings
				ComboManager.Instance.addCombo();
				
				StartCoroutine(Destroy());
			} else {
				StartCoroutine(Blink());
			}
		}
	}
	
	public Vector2 getScreenPos() {
		return screenPos;
	}
	
	public bool isActive () {
		return active;
	}
	
	
	public void stopCollide() {
			gameObject.GetComponent<check2Dcollision>().enabled = false;
	}
	
	IEnumerator Destroy () {
		//zastavi se collision, takze se nemuze znova zavolat Destroy() v pripade srazky s hracem
		float explosionScale = Random.Range(1f, 1.8f); 
		destroyPrepinac = true;
		stopCollide();
		
			// Vypne se vystrelovani.
			
			if(gun) {
				gun.SetActive(false);
			}

			
			CommonScript.Instance.camScript.shakeCam(0.2f * explosionScale, 5 * explosionScale);

		
			float randomPos = 200;
			
			// explosion_position moves only the three scattered bursts; the first two explosions
			// use the building's own position.
			Vector3 _pos = _transform.position;
			
			
			// pokud je nastaven bod pro vybuch, tak se tam da vybuch
			if(explosion_position != null) {
				_pos = explosion_position.transform.position;
			}
			
			CommonScript.Instance.addExplosion(_transform.position, 20000 * explosionScale, ExplosionType.DEBRIS);
			CommonScript.Instance.addExplosion(_transform.position, 1* explosionScale, ExplosionType.FRAGMENT);
			
			_cmn.FMOD_playSoundByDistance(explosion_sound, Vector3.Distance(_cmn.player.transform.position, _transform.position));
			
			int i = 0;
			// Three bursts within ±200 on each axis of _pos, 50 to 99 ms apart. After the second
			// burst, the model is swapped for the corpse.
			while(i < 3) {
				CommonScript.Instance.camScript.shakeCam(0.15f * explosionScale, 4 * explosionScale);
				CommonScript.Instance.addExplosion(
					new Vector3(_pos.x + Random.Range(-randomPos, randomPos), _pos.y + Random.Range(-randomPos, randomPos), _pos.z + Random.Range(-randomPos, randomPos)), 
					4000 * explosionScale, 
					ExplosionType.ENEMY_02
					);
				
				CommonScript.sleep(0.001f, 0.05f);
				
				if(i == 1) {
					corpse.SetActive(true);
					model.SetActive(false);
				}
				yield return new WaitForSeconds(Random.Range(50, 100)/1000f);
				i++;
			}

			
			// This local copy shadows the field, so coins spawn at the building's current screen
			// position.
			Vector2 screenPos = Camera.main.WorldToScreenPoint (_transform.position);
			Vector2 interval = _cmn.getCoinInterval(PlayerData.buildingCredits);
			Pool.Instance.addCredits(screenPos, 30, _cmn.getRandomCoinCount((int)interval.x, (int)interval.y), CreditType.CREDIT);
			
			yield return new WaitForSeconds(0.1f);
			
			active = false;
			
			_cmn.structuresDestroyed++;
			
			// Clearing the flag after the sequence lets Update and hit treat the building as not
			// being destroyed.
			destroyPrepinac = false;
	}
	
	public float getCollisionDamage () {
		return PlayerData.generalCollisionDmg;
	}
	
}
