/*
 * Runs one enemy that scrolls toward negative z, fires a projectile on a frame count while its
 * model is on screen, and takes damage through hit(). Each hit tints the children reddish for
 * seven frames and takes 50 of its 300 health. When health reaches zero, a random roll picks one
 * of three deaths: scattered parts, a blackened drifting corpse, or plain removal.
 */
using UnityEngine;

public class Enemy2Script : MonoBehaviour {
	private int health;
	private int hitCounter;
	public GameObject explode;
	public GameObject explode_part;
	public GameObject shotObj;
	public GameObject smoke;
	private GameObject _smoke;
	private int EXP_PARTS = 10;
	private int EXP_CORPSE = 20;
	private int EXP_PLAIN = 50;
	public float waveSpeed;

	private Transform objCannon;
	private int counter;
	private float offsetPosition;
	public Transform model;
	private MeshRenderer myRenderer;

	// Use this for initialization
	void Start() 
	{
		health = 300;
	    // A random start in 0..69 staggers the first shot, so enemies spawned together do not fire
	    // in step.
	    counter = Random.Range(0,70);
		objCannon = transform.Find("enemy_model/cannon_emiter");	
		model = transform.Find("enemy_model/Object03");
		if(model){
			myRenderer = model.GetComponent<MeshRenderer>();
		}
	}
	
	public void hit(){
		hitCounter = 7;
		foreach( Transform child in transform){
			if(child.renderer){
				child.renderer.material.color = new Color(1f, 0.5f , 0.5f, 1f);	
			}	
		}
		// With 300 health and 50 per hit, the sixth hit brings health to 0 and kills.
		health = health - 50;
		if(health <= 0){
			// In low quality the explosion effect is skipped, but the death logic below still
			// runs.
			if(!CommonScript.Instance.LOW_QUALITY){		
				Instantiate(explode, gameObject.transform.FindChild("enemy_model").transform.position, Quaternion.identity);
			}
			Destroy ();
		}
	}
	
	private void shot()
	{
		// The counter goes up to 70 and then fires and resets, so shots come every 71 visible
		// frames.
		if(counter == 70)
		{
			if(shotObj){
				Instantiate(shotObj, objCannon.transform.position , Quaternion.identity);
			}
			counter = 0;
		}
		else
		{
			counter++;
		}
	}
	// Update is called once per frame
	void Update() 
	{
		
		// Without an Object03 child, myRenderer stays null and the enemy never fires.
		if(myRenderer && myRenderer.isVisible ){
			shot();
		}
		
		if(hitCounter > 0){
			hitCounter--;
			// The flash ends on the seventh Update after the last hit, and a new hit restarts the
			// count.
			if(hitCounter == 0){
				foreach( Transform child in transform){
					if(child.renderer){
						child.renderer.material.color = Color.white;	
					}	
				}	
			}	
		}
		// With waveSpeed 0, the offset grows by speed every frame, so the step grows too: with
		// speed 1 the steps are 1, 2, 3. A nonzero waveSpeed gives a constant step of
		// speed*waveSpeed.
		if(waveSpeed == 0 ){
        	offsetPosition = offsetPosition + CommonScript.Instance.speed;
			gameObject.transform.Translate(0,0, -offsetPosition);
		}else if(waveSpeed != 0){
			gameObject.transform.Translate(0, 0, -(CommonScript.Instance.speed*waveSpeed));
		}
	}
	
	private void Destroy(){
		// An int Random.Range gives 0..49. That is 11 values for parts, 10 for a corpse and 29 for
		// plain removal.
		int deathRoll = Random.Range(0,50);
		if(deathRoll <= EXP_PARTS){//part
			foreach( Transform child in transform)
			{
				Destroy(child.gameObject);
			}
			for(int i = 0; i < 10 ; i++){
				_smoke = Instantiate(explode_part, model.transform.position, Quaternion.identity) as GameObject;
				_smoke.transform.eulerAngles = Vector3.zero;
			}
			// The emptied object stays behind on the Corpse layer with cityScript, while this
			// script removes itself.
			gameObject.AddComponent<cityScript>();
			gameObject.layer = LayerMask.NameToLayer("Corpse");
			Destroy(this);
		}else if(deathRoll <= EXP_CORPSE){//corpse
			foreach( Transform child in transform)
			{
				if(!child.name.Equals("enemy_model")){
					Destroy(child.gameObject);
				}else{
					// The model keeps moving at the same waveSpeed, but under CorpseMotionScript
					// and without its collider.
					Destroy(child.GetComponent<enemyMotionScript>());
					Destroy(child.collider);
					child.gameObject.AddComponent<CorpseMotionScript>();
					child.gameObject.GetComponent<CorpseMotionScript>().waveSpeed = waveSpeed;
					child.gameObject.layer = LayerMask.NameToLayer("Corpse");

					_smoke = Instantiate(smoke, child.transform.position, Quaternion.identity) as GameObject;
					foreach( Transform _child in child){
						if(_child.name.Contains("trail")){
							Destroy(_child.gameObject);
						}else if(_child.renderer){
							_child.renderer.material.color = new Color(0f, 0f, 0f);
						}
					}
				}
			}
			// The smoke is parented here so it travels with the corpse.
			_smoke.transform.parent = transform;
			gameObject.AddComponent<cityScript>();
			gameObject.layer = LayerMask.NameToLayer("Corpse");
			Destroy(this);
		}else if(deathRoll <= EXP_PLAIN){//explode
			foreach( Transform child in transform)
			{	
				Destroy(child.gameObject);
			}
			Destroy(gameObject);
			Destroy(this);
		}
	}
	
}
