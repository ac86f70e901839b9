/*
 * Fires an enemy weapon once it is active. After startDelay of scaled time, it fires burstCount
 * shots spaced by burstDelay, then resets its timers. A finished burst then wakes every gun in
 * activateCannon and goes idle, or goes idle if the gun is not an initiator, or otherwise keeps
 * repeating. Shots are homing missiles or mines from Pool, or 2D shots placed at the gun's screen
 * position. Sound goes through the FMOD event name unless a soundClip is assigned.
 */
using UnityEngine;

public class EnemyGun : MonoBehaviour {
	public ShotType shotType;
	public bool aimed;
	public bool initiator;
	public GameObject[] activateCannon;
	public float startDelay = 2.0F;
	public float scale;
	public int burstCount = 1;
	public float burstDelay = 0.2F;
	public float effectScale = 0.4F;
	private float effectDuration = 0.2F;
	public Transform parent;
	public string sound = "";	
	public AudioClip soundClip;
	private float maxSoundDistance = 30000;
	public bool playOnBurstStart;
	
	private float activeTime;
	private int burstCounter;
	private float burstTime;
	private bool active;
	/// <summary>
	/// This is set false in Awake when soundClip is assigned, which picks the Unity clip path over
	/// the FMOD name.
	/// </summary>
	private bool fmod = true;
	private EnemyGun[] gunScript;
	private Transform _transform;
	private TargetManager _manager;
	private CommonScript _cmn;
	private ParticleSystem particles;
	private bool emitParticles;
	private float scaledDelta;
	private Vector2 screenPos;
	
	// Use this for initialization
	void Start() {}
	
	void Awake () {
		_cmn = CommonScript.Instance;	
		_transform = gameObject.transform;
		if(activateCannon.Length > 0){
			// gunScript runs parallel to activateCannon, and null entries stay null and are
			// skipped when chaining.
			gunScript = new EnemyGun[activateCannon.Length];
			for(int i = 0 ; i < activateCannon.Length ;i++){
				if(activateCannon[i] != null){
					gunScript[i] = activateCannon[i].GetComponent<EnemyGun>();
				}	
			}		
		}
		// Only initiators start active. Every other gun waits for another gun's burst to call
		// activate().
		if(initiator){
			activate();
		}
		_manager = TargetManager.Instance;
		if(_transform.FindChild("particles")){
			particles = _transform.FindChild("particles").gameObject.GetComponent<ParticleSystem>();
			emitParticles = true;
		}
		activeTime = 0F;
		burstCounter = 0;
		// Starting burstTime at burstDelay makes the first shot fire on the first frame after
		// startDelay passes.
		burstTime = burstDelay;
		
		if(soundClip != null){
			fmod = false;
		}
	}
	
	/// <summary>
	/// Re-enabling the gun restarts the start delay and the burst from the beginning.
	/// </summary>
	void OnEnable(){
		activeTime = 0F;
		burstCounter = 0;
		burstTime = burstDelay;
	} 
	// Update is called once per frame
	void Update () {	
		
		scaledDelta = _cmn.scaledDelta;
		
		// This is computed every frame, because both Update and emit() spawn 2D shots from it.
		screenPos = Camera.main.WorldToScreenPoint(_transform.position);
		
		if(active && !_cmn.endOfRound){			
			activeTime += scaledDelta;					
			// Example: with startDelay 2, burstDelay 0.2 and burstCount 3, shots land just past 2,
			// then about 2.2 and 2.4. activeTime then resets, so the next burst waits another 2.
			if(activeTime > startDelay){
				burstTime += scaledDelta;	
				if(burstTime >= burstDelay)
				{	
					// This burst-start sound plays only on the first shot of each burst.
					if(burstCounter == 0 && playOnBurstStart && sound != null)
					{
						if(fmod){
							_cmn.FMOD_playSoundByDistance(sound, Vector3.Distance(_cmn.player.transform.position, _transform.position), maxSoundDistance);						
						}else{
							_cmn.playSoundByDistance(soundClip, Vector3.Distance(_cmn.player.transform.position, _transform.position), maxSoundDistance);					
						}
					}
					burstCounter ++;							
					if(shotType == ShotType.ENEMY_HOMING_MISSILE){
						if(parent.parent.animation){
							parent.parent.animation.Play("interceptor_canon_fire");
						}
						// The missile spawns, and its sound plays, only while the parent's screen
						// point is inside the shooting area.
						if(_cmn.isPointInShootingArea(Camera.main.WorldToScreenPoint(parent.position))){
							
							if(fmod){
								_cmn.FMOD_playSoundByDistance(sound, Vector3.Distance(_cmn.player.transform.position, _transform.position), maxSoundDistance);						
							}else{
								_cmn.playSoundByDistance(soundClip, Vector3.Distance(_cmn.player.transform.position, _transform.position), maxSoundDistance);
							}
							Pool.Instance.addEnemyMissileFromPool(_transform.position, _transform, ShotType.ENEMY_HOMING_MISSILE);
						}							
					}else if(shotType == ShotType.ENEMY_MINE){//mine								
						Pool.Instance.addEnemyMineFromPool(_transform.position);
						if(fmod){
							_cmn.FMOD_playSound(sound, 1f);
						}else{
							_cmn.playSound(soundClip, 1f);					
						}				
					}else{				
						if(aimed){
							_transform.LookAt(_cmn.player.transform);
						}
						// The sound and particle follow only when the pool actually returns a
						// shot.
						if(Pool.Instance.add2DshotFromPool(screenPos, -_transform.eulerAngles.y, shotType) != null){							
							if(sound != null && !playOnBurstStart){
								if(fmod){
									_cmn.FMOD_playSoundByDistance(sound, Vector3.Distance(_cmn.player.transform.position, _transform.position), maxSoundDistance);						
								}else{
									_cmn.playSoundByDistance(soundClip, Vector3.Distance(_cmn.player.transform.position, _transform.position), maxSoundDistance);					
								}
							}			
							if(emitParticles){
								particles.Emit(1);					
							}
						}
					}
					// Subtracting carries leftover time to the next shot, so spacing averages
					// burstDelay while firing at most once per frame.
					burstTime -= burstDelay;							
					if(burstCounter >= burstCount){					
						burstCounter = 0;
						activeTime = 0F;					
						// An initiator with no chain stays active and repeats its bursts
						// indefinitely.
						if(activateCannon.Length > 0){
							active = false;
							for(int i = 0 ; i < activateCannon.Length ;i++){
								if(gunScript[i] != null){
									gunScript[i].activate();
								}	
							}		
						}else if(!initiator){
							active = false;	
						}		
					}
				}					
			}
		}		
	}
	
	/// <summary>
	/// Fires once right away, ignoring the timers and bursts, and does nothing while the game menu
	/// is open. For homing missiles it only plays the sound, and only while the parent is on
	/// screen.
	/// </summary>
	public void emit(){	
		if(_cmn.camScript.gameMenuOpened){
			return;			
		}		
		if(shotType == ShotType.ENEMY_HOMING_MISSILE){
			if(_cmn.isPointInScreen(parent.position)){
				if(fmod){
					_cmn.FMOD_playSoundByDistance(sound, Vector3.Distance(_cmn.player.transform.position, _transform.position));						
				}else{
					_cmn.playSoundByDistance(soundClip, Vector3.Distance(_cmn.player.transform.position, _transform.position));
				}
			}
		}
		else if(shotType == ShotType.ENEMY_MINE)//mine
		{								
			Pool.Instance.addEnemyMineFromPool(_transform.position);
			if(fmod){
				_cmn.FMOD_playSound(sound, 1f);
			}else{
				_cmn.playSound(soundClip, 1f);					
			}				
		}else{
			if(aimed){
				_transform.LookAt(_cmn.player.transform);			
			}
			
			// Unlike Update, this plays the sound before the pool request, whatever its result.
			if(fmod){
				_cmn.FMOD_playSoundByDistance(sound, Vector3.Distance(_cmn.player.transform.position, _transform.position), maxSoundDistance);						
			}else{
				_cmn.playSoundByDistance(soundClip, Vector3.Distance(_cmn.player.transform.position, _transform.position), maxSoundDistance);
			}
			
			if(Pool.Instance.add2DshotFromPool(screenPos, -_transform.eulerAngles.y, shotType) != null){
				
				if(emitParticles){
					particles.Emit(1);
				}				
			}
		}						
	}
	
	/// <summary>
	/// This leaves the timers as they are, so the gun starts counting from its current activeTime.
	/// </summary>
	public void activate(){	
		active = true;		
	}	
}
