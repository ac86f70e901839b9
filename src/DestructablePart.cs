/*
 * Tracks a damageable part's health, which is scaled once in Awake, flashes its materials on every
 * accepted hit, and runs a single destruction coroutine when health reaches zero. That coroutine
 * shakes the camera, plays a sound, spawns scattered and fragment explosions, and may drop coins
 * at the part's last screen position. It then either swaps in a hidden "corpse" child and
 * deactivates itself, or greys out its materials and turns off collision and itself. Awake must
 * run first, since Blink and resetBlink depend on the cached materials and their colors. _active
 * gates hits; it follows OnEnable/OnDisable and is cleared once health runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DestructablePart : MonoBehaviour, IDamageable<float> {
	
	public float health = 50;	
	private Vector2 screenPos;
    private Transform _transform;
    private CommonScript _cmn;
	
	private List<Material> model_materials;	
	private List<Color> model_original_colors;
	
	private Transform explosionPosition;
	public GameObject disableOnDestroy;
	public int creditsDrop = 0;
	[HideInInspector]
	public Transform corpse;
	private check2Dcollision collision; 
	[HideInInspector]
	public float max_hp;	
	
	public bool destroy = true;
    public float explosionScale = 1.0f;
	public string explosionSound = string.Empty;
	public bool screenShake = true;
	private float collisionDamage = -1;
	
	private bool isRunning;
	
	private bool _active = true;

    void Awake() {		
		_cmn = CommonScript.Instance;	
        _transform = transform;				
        model_materials = CommonScript.getObjectMaterials(gameObject, "Diffuse");
		model_original_colors = new List<Color>();
		model_original_colors.Clear();
		// Original colors are stored in the same order as the materials, so resetBlink can pair
		// them by index.
		for (int i = 0; i < model_materials.Count; i++){
			model_original_colors.Add(model_materials[i].color);
		}
		explosionPosition = _transform.FindChild("explosion_position");		
		
		// The corpse stays hidden until destruction and is then reparented, so deactivating this
		// object does not hide it too.
		corpse = _transform.FindChild("corpse");
		if(corpse){
			corpse.gameObject.SetActive(false);
		}			
		if(!explosionPosition){
			explosionPosition = _transform;
		}			
		
		health = _cmn.getScaledValue(health, PlayerData.healthScaleStart, PlayerData.healthScalePercentage);
		
		// max_hp holds the already-scaled health, not the inspector value.
		max_hp = health;
		collision = gameObject.GetComponent<check2Dcollision>();
    }

	void Start() {
		
	}
	
	void OnEnable(){
		_active = true;
	}
	
	void OnDisable(){
		_active = false;
	}
	
	
	void Update() {
        screenPos = Camera.main.WorldToScreenPoint(_transform.position);		
	}
	
	public void hit(float dmg){	
		if(_active){
			health -= dmg;
			if(health <= 0){
				// isRunning keeps a second destruction coroutine from starting, and clearing
				// _active makes later hits do nothing; the killing hit still blinks.
				if(!isRunning){
					StartCoroutine(Destroy(destroy));
				}
				_active = false;
			}
			StartCoroutine(Blink());
		}		
	}
	
	public void stopCollide(){
	}
	
	public Vector2 getScreenPos(){
		return screenPos;
	}
	
	IEnumerator Destroy(bool dest){
		
		if(disableOnDestroy){
			Object.Destroy(disableOnDestroy);
		}
		
		isRunning = true;
		
		float randomPos = 300.0f;
		
		if(screenShake){
        	CommonScript.Instance.camScript.shakeCam(0.2f * explosionScale, 5f * explosionScale);	
		}
		
		if(explosionSound.Equals(string.Empty)){
			_cmn.FMOD_playSound("explosions/default", 1f);
		}else{
			_cmn.FMOD_playSound(explosionSound, 1f);
		}
        // The cast truncates, so an explosionScale of 1.0 gives 2 explosions and 2.5 gives 3.
        for (int i = 0; i < (1 + (int)explosionScale); i++) {
            // Each explosion is offset up to 300 units on every axis from the renderer's bounds
            // center.
            CommonScript.Instance.addExplosion(new Vector3(renderer.bounds.center.x + Random.Range(-randomPos, randomPos),
						   renderer.bounds.center.y + Random.Range(-randomPos, randomPos),
						   renderer.bounds.center.z + Random.Range(-randomPos, randomPos)), 2000.0f * explosionScale, ExplosionType.ENEMY_01);			
        }
		
		CommonScript.Instance.addExplosion(explosionPosition.position, 0.6f * explosionScale, ExplosionType.FRAGMENT);
        yield return new WaitForSeconds(0.1f);		
		
		
		if(creditsDrop > 0){			
			Vector2 interval = _cmn.getCoinInterval(creditsDrop);
			// screenPos comes from the last Update, so coins appear where the part was last drawn.
			Pool.Instance.addCredits(screenPos, 30, _cmn.getRandomCoinCount((int)interval.x, (int)interval.y), CreditType.CREDIT);
		}	
		
		
		if (dest){
			if(corpse){
				resetBlink();
				corpse.parent = _transform.parent;
				corpse.gameObject.SetActive(true);
			}			
			
			gameObject.SetActive(false);
		}else{		
			StopCoroutine("Blink");
			yield return new WaitForSeconds(0.1f);
			for (int i = 0; i < model_materials.Count; i++) {
				model_materials[i].SetColor("_Color", new Color(0.2f, 0.2f, 0.2f, 1));				
			}
			collision.enabled = false;
			enabled = false;
		}
		
		isRunning = false;
		
	}	
	
	public bool isActive(){
		return _active;
	}
	
	IEnumerator Blink(){
		for (int i = 0; i < model_materials.Count; i++) {
			model_materials[i].color = _cmn.blinkColor;
		}
		yield return new WaitForSeconds(0.1f);
		resetBlink();
	}
	
	private void resetBlink(){
		for (int i = 0; i < model_materials.Count; i++){
			model_materials[i].SetColor("_Color", model_original_colors[i]);
		}
	}	
	public float getCollisionDamage(){
		// -1 means no override has been set, so the shared player-data value is used.
		if(collisionDamage == -1){
			return PlayerData.generalCollisionDmg;
		}else{
			return collisionDamage;
		}
	}
	
	public void setCollisionDamage(float _dmg){
		collisionDamage = _dmg;
	}
	
}
