/*
 * A pickup of type CreditType that is a coin, a big coin or health. It scales in when enabled,
 * drifts with a decaying push set by setSpeed, and is pulled toward the player inside a magnet
 * radius or at end of round. Once within a pickup radius it grants its reward and plays a
 * grow-then-shrink animation. Per-frame values such as scaledDelta, endOfRound and gameOver come
 * from the CommonScript singleton. The object deactivates instead of being destroyed, and OnEnable
 * resets its state so it can be enabled again.
 */
using UnityEngine;
using System.Collections;

public class Credit : MonoBehaviour {

	private float activeDistance;
	private float Applydistance = 60; 
	private tk2dAnimatedSprite _sprite;
	
	private Vector2 screenPos;
	private Vector2 startPos;
	
	private GameObject player;
	private float distance;
	
	private Transform _Transform;
	private Transform _playerTransform;

	private PlayerScript _playerScript;
	private cameraScript _cameraScript;

	private float activeTime;
	private float defaultScale = 1;

	private bool destroyed;
	private CommonScript _cmn;
	private float scaledDelta;
	private float xSpeed; 
	private float ySpeed; 
	private float xAcc;
	private float yAcc;
	private float deltaX, deltaY;
	
	
	private float tpX;

	private float animationSpeed = 15;

	public bool active;

	public AudioClip sound;

	public CreditType type = CreditType.CREDIT;
	private float magnetSpeed;

	Vector2 vec1, vec2, normVec;
	
	

	// Use this for initialization
	void Start () {
	}
	
	void Awake() {
		_Transform = gameObject.transform;
		_cmn = CommonScript.Instance;
		
		// Magnet radius is (progress level + 1) quarter screen widths, using integer division. For
		// example, progress 1 on a 1024-wide screen gives 2 * 256 = 512, with magnetSpeed 1.2.
		if(X.getNormeraItemLevel(X.EquipItem.Magnet) > -1) {
			activeDistance = (X.getNormeraItemProgressLevel(X.EquipItem.Magnet)+1) * (Screen.width/4);
				magnetSpeed = 1 + ((X.getNormeraItemProgressLevel(X.EquipItem.Magnet)+1)/10f);
		} else {
			// With a radius of 0, distance < activeDistance never holds, so only endOfRound pulls
			// the pickup.
			activeDistance = 0;
			magnetSpeed = 0;
		}

		// Awake runs once per object, so the 60-unit pickup radius is scaled by ratioW only once,
		// even across re-enables.
		Applydistance *= _cmn.ratioW;

		player = _cmn.player;
	
		_playerScript = _cmn.playerScript;
		_cameraScript = _cmn.camScript;
			
		_playerTransform = player.transform;
		
		_Transform.localScale = new Vector3(0,0,1);
		
		setDefaultScale();
		
		// Collection is decided by the distance check in Update, not by physics contacts.
		Destroy(gameObject.collider);
		
	}
	
	
	void OnEnable() {
		active = true;
		activeTime = 0;
		_Transform = gameObject.transform;
		destroyed = false;
		_Transform.localScale = new Vector3(0,0,1);
		
		
		setDefaultScale();
		
		StartCoroutine(Show());	
		
	}
	
	void onDisable() {
		active = false;
		activeTime = 0;
		_Transform = gameObject.transform;
		_Transform.localScale = new Vector3(0,0,1);
		StopCoroutine("Show");
		StopCoroutine("Destroy");
	}
	
	// Update is called once per frame
	void Update () {
		// Show and Destroy also read this field, so they animate with the last Update's delta.
		scaledDelta = _cmn.scaledDelta;
	
	
		if(!destroyed && !_cmn.gameOver) {
			
			deltaX = Mathf.Abs(_cameraScript.playerPos.x - _Transform.position.x);
			deltaY = Mathf.Abs(_cameraScript.playerPos.y - _Transform.position.y);
			
			// This equals max + min/2, which is never below the true distance. For example, dx 30
			// and dy 40 give 55 against a Euclidean 50.
			distance = 0.5f *  (deltaX + deltaY + Mathf.Max(deltaX, deltaY));
			
			if(distance < activeDistance || _cmn.endOfRound) {
				
				vec1 = new Vector2(_cameraScript.playerPos.x, _cameraScript.playerPos.y);
				vec2 = new Vector2(_Transform.position.x, _Transform.position.y);
				// Points from the player to the pickup, so subtracting it below moves the pickup
				// toward the player.
				normVec = (-vec1+vec2).normalized;
				
				activeTime += scaledDelta;
				
				if(_cmn.endOfRound) {
					// OnEnable does not reset magnetSpeed, so the value 5 remains if the object is
					// enabled again.
					magnetSpeed = 5;
				}
				
				
				// Pull is proportional to how far inside activeDistance the coin is, so it
				// accelerates as it nears the player; at end of round it is proportional to the
				// distance, so every coin left comes in.
				_Transform.position = new Vector3(_Transform.position.x - normVec.x * scaledDelta * (_cmn.endOfRound ? distance : activeDistance - distance) * magnetSpeed, _Transform.position.y - normVec.y  * scaledDelta * (_cmn.endOfRound ? distance : activeDistance - distance) * magnetSpeed,  _Transform.position.z);
				
				
			} else {
				activeTime = 0;
			}
			
			// The push from setSpeed shrinks each frame, and Translate applies twice the current
			// speed per frame, not scaled by delta.
			xSpeed = Mathf.Lerp(xSpeed, 0 , 3 * scaledDelta);
			ySpeed = Mathf.Lerp(ySpeed, 0 , 3 * scaledDelta);
			
			_Transform.Translate(xSpeed * 2, ySpeed * 2 , 0);
			
			if(_Transform.position.y < -Screen.height/10f) {
				active = false;
				gameObject.SetActive(false);
			}
						
			// Uses the distance measured before this frame's pull. Big coins give 5 times
			// coinValue. HP restores bonusHealthRegen percent of max_health, for example 20 of
			// 100.
			if(distance < Applydistance && !_cmn.gameOver) {
				if(type == CreditType.CREDIT) {
					X.i.normeraAddCredits(PlayerData.coinValue);
					_cmn.coinsCollected+= PlayerData.coinValue;
					_cmn.playCoinSound();
				} else if(type == CreditType.CREDIT_BIG) {
					X.i.normeraAddCredits(PlayerData.coinValue * 5);
					_cmn.coinsCollected += (PlayerData.coinValue * 5);
					_cmn.playSound(sound, 1);
				} else if(type == CreditType.HP) {
					_cmn.playerScript.addHp( _cmn.playerScript.max_health * (PlayerData.bonusHealthRegen/100f));
					_cmn.FMOD_playSound("pickups/pickups-repair", 1);
				}
				
				StopCoroutine("Show");
				StopCoroutine("startRandomAnimation");
				
				// Destroy sets destroyed, which stops this block on later frames and ends Show's
				// loop.
				StartCoroutine(Destroy());
			}
		}
	}
	
	/// <summary>
	/// Grows toward 1.4x until past 1.2x, then shrinks toward 0 until at or below defaultScale,
	/// stepping every 0.02 s with a lerp factor of scaledDelta * 15.
	/// </summary>
	IEnumerator Destroy () {
		destroyed = true;
		while(_Transform.localScale.x < defaultScale * 1.2f) {
			_Transform.localScale = new Vector3(Mathf.Lerp(_Transform.localScale.x, defaultScale * 1.4f, scaledDelta * animationSpeed), Mathf.Lerp(_Transform.localScale.y, defaultScale * 1.4f, scaledDelta * animationSpeed), _Transform.localScale.z);
			
			yield return new WaitForSeconds(0.02f);
		}
		
		while(_Transform.localScale.x > defaultScale * 1) {
			_Transform.localScale = new Vector3(Mathf.Lerp(_Transform.localScale.x, 0, scaledDelta * animationSpeed), Mathf.Lerp(_Transform.localScale.y, 0, scaledDelta * animationSpeed), _Transform.localScale.z);
			
			yield return new WaitForSeconds(0.02f);
		}
		
		active = false;
		gameObject.SetActive(false);
		
	}
	
	IEnumerator Show () {
		// Aims at 1.4x so the scale crosses defaultScale quickly, then snaps exactly to
		// defaultScale.
		while(_Transform.localScale.x < defaultScale && !destroyed) {
			_Transform.localScale = new Vector3(Mathf.Lerp(_Transform.localScale.x, defaultScale * 1.4f, scaledDelta * animationSpeed), Mathf.Lerp(_Transform.localScale.y, defaultScale * 1.4f, scaledDelta * animationSpeed), _Transform.localScale.z);
			
			yield return new WaitForSeconds(0.02f);
		}
		
		_Transform.localScale = new Vector3(defaultScale ,defaultScale, _Transform.localScale.z);
		
	}
	
	
	private void setDefaultScale() {
		// For example, ratioW 0.8 gives a defaultScale of 2.
		defaultScale = _cmn.ratioW * 2.5f;
		
	
	}
	
	public void setSpeed(float _x, float _y) {
		// An input of 30 gives a speed of 2, which is translated 4 units on the first frame before
		// decaying.
		xSpeed = _x/15;
		ySpeed = _y/15;
	}
}
