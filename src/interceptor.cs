/*
 * Drives an enemy that, once its screen position has stayed on screen for over 0.7 scaled seconds,
 * enables both cannons' collision checks and plays its animation and a door sound. When both
 * cannons become inactive, it advances the enemy's gesture once. Destroy, a coroutine, pays out
 * the bonus and credits, finishes off any remaining cannons with pauses, then spawns the explosion
 * and corpse and removes the enemy.
 */
using UnityEngine;
using System.Collections;

public class interceptor : MonoBehaviour, EnemySpecial{
	
	private float onScreen = 0;
	private CommonScript _cmn;
	private Transform _transform;
	private EnemyScript _enemy;
	private float scaledDelta;
	private bool active = false;
	private Animation _animation;
	public GameObject[] _guns;
	public string FMOD_opening_door;
	public string FMOD_explosion_name;
    private bool gunsDestroyed = false;

	public check2Dcollision gunLeft;
	public check2Dcollision gunRight;

	public DestructablePart gunLeftDestructable;
	public DestructablePart gunRightDestructable;

    private bool destroyed=false;
	
	// Use this for initialization
	void Awake () {
		_cmn = CommonScript.Instance;
		_transform = transform;
		_enemy = gameObject.GetComponent<EnemyScript>();
		_animation = gameObject.GetComponent<Animation>();
		
		gunLeft = _transform.FindChild("body/cannon_L").GetComponent<check2Dcollision>();
		gunRight = _transform.FindChild("body/cannon_R").GetComponent<check2Dcollision>();
		gunLeftDestructable = _transform.FindChild("body/cannon_L").GetComponent<DestructablePart>();
		gunRightDestructable = _transform.FindChild("body/cannon_R").GetComponent<DestructablePart>();

		// The cannon collision checks stay off until the enemy has been on screen long enough.
		gunLeft.enabled=false;
		gunRight.enabled=false;

        gunsDestroyed = false;
   }

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // gunsDestroyed makes this fire only once, on the first frame in which neither cannon is
        // active.
        if (!gunsDestroyed && !gunLeft.active && !gunRight.active)
        {
            gunsDestroyed = true;
            _enemy.nextGesture();
        }

		scaledDelta = _cmn.scaledDelta;
		
		if(_cmn.isPointInScreen(_enemy.getScreenPos()))
		{
			onScreen += scaledDelta;
			if(!active&&onScreen>0.7f)
			{				
				gunLeft.enabled=true;
				gunRight.enabled=true;
				active = true;
				_animation.Play();
				_cmn.FMOD_playSoundByDistance(FMOD_opening_door,Vector3.Distance(_cmn.player.transform.position,_transform.position));
			}
		}else
		{
			// Leaving the screen resets the timer, so the 0.7 seconds must be continuous; once
			// set, active is never cleared.
			onScreen = 0;
		}
	}
	
	public void activateInterceptorGuns()
	{
        for (int i = 0; i < _guns.Length;i++)
        {
            // Null or destroyed entries in _guns are skipped.
            if(_guns[i])
            {
                _guns[i].SetActive(true);
            }
        }
	}
	
	public void specialAction(GestureOption type)
	{
		if(type == GestureOption.OPEN_DOOR)
		{
			
		}else if(type == GestureOption.SECONDARY_GUN)
		{
			
		}
	}
	
	public IEnumerator Destroy(GameObject obj)
	{
		BonusType bonus = _cmn.formationManager.removeFromFormation(_enemy.formationID);
		_cmn.addBonus(_enemy.screenPos,bonus);
		
		_cmn.FMOD_playSoundByDistance(FMOD_explosion_name,Vector3.Distance(_cmn.player.transform.position,_transform.position));
		
		destroyed = true;
		
		// The interval's x and y are truncated to ints and passed as the two bounds of the random
		// coin count.
		Vector2 interval = _cmn.getCoinInterval(PlayerData.interceptorCredits);
		
		 Pool.Instance.addCredits(_enemy.screenPos,40,_cmn.getRandomCoinCount((int)interval.x, (int)interval.y),CreditType.CREDIT);
		
		// Each cannon still in the hierarchy is hit for its full current health, with a 0.3 second
		// pause after each hit to space out the effects; cannons already gone add no delay.
		if(gunLeftDestructable.gameObject.activeInHierarchy)
		{
			gunLeftDestructable.hit( gunLeftDestructable.health );
			yield return new WaitForSeconds(0.3f);
		}
		if(gunRightDestructable.gameObject.activeInHierarchy)
		{
			gunRightDestructable.hit( gunRightDestructable.health );		
			yield return new WaitForSeconds(0.3f);			
		}

		
		_cmn.addExplosion(_transform.position,5000,ExplosionType.ENEMY_02);
		Pool.Instance.addCorpseFromPool(EnemyType.INTERCEPTOR, transform,_enemy.waveSpeed, -1);
		
		_enemy.removeFromScene();
		yield return new WaitForSeconds(0.1f);
	}
}
