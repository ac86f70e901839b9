/*
 * Fires one player gun on a timer. Once activated, it waits a start delay measured in
 * player-scaled time, then fires one shot per burst delay. A shot is either a pooled homing
 * missile, fired only while targets exist, or a pooled 2D screen-space shot. Each frame it also
 * pins a muzzle effect to the gun's projected screen position.
 */
using UnityEngine;

public class PlayerGun : MonoBehaviour {
	public ShotType shotType;
	private Transform _transform;
	public bool useEffect;
	public bool initiator;
	public GameObject[] activateCannon;
	private float activeTime;
	private int burstCounter;
	public float startDelay=2f;
	private float burstTime;
	public float burstDelay=.2f;
	private bool active;
	public float scale;
	private GameObject effect;
	private Animation effectAnim;
	public float effectScale=.4f;
	private PlayerScript playerScript;
	private TargetManager _manager;
	private ParticleSystem particles;
	private bool emitParticles;
	public AudioClip soundClip;

	// SOUND
	public string sound=string.Empty;
	private bool fmod=true;
	
	private float scaledDelta;
	private Vector2 screenPos;
	private float sDelay;
	private float bDelay;

	private void Awake() {
		_transform=transform;
		playerScript=CommonScript.Instance.playerScript;
		effect=_transform.Find("new_shot").gameObject;
		// The effect is scaled evenly on every axis by effectScale times ratioW; for example, 0.4
		// times a ratioW of 1.5 gives 0.6.
		effect.transform.localScale=new Vector3(effectScale*CommonScript.Instance.ratioW,
			effectScale*CommonScript.Instance.ratioW,effectScale*CommonScript.Instance.ratioW);
		if(_transform.FindChild("particles")) {
			particles=_transform.FindChild("particles").gameObject.GetComponent<ParticleSystem>();
			emitParticles=true;
		}
		if(!useEffect) { effect.SetActive(false); }
		if(initiator) { activate(); }
		_manager=TargetManager.Instance;
		// Assigning soundClip switches missile sounds from the FMOD event to playSound.
		if(soundClip!=null) { fmod=false; }
	}
	
	private void Update() {
		// Delays are recomputed every frame, so switching plus1Design takes effect on the next
		// frame.
		if(CommonScript.Instance.plus1Design) {
			// PLUS+: OBJECT SPEED X2, SO DELAYS ARE HALVED
			sDelay=startDelay*.5f;
			bDelay=burstDelay*.5f;
		} else { sDelay=startDelay; bDelay=burstDelay; }
		
		screenPos=(Vector2)Camera.main.WorldToScreenPoint(_transform.position);
		effect.transform.position=new Vector3(screenPos.x,screenPos.y,4f);
		
		scaledDelta=Time.deltaTime*CommonScript.Instance.playerTimeScale;

		if(active&&playerScript.activeGuns) {
			activeTime+=scaledDelta;
			// activeTime is never reset, so the start delay applies only once after activation.
			if(activeTime>sDelay) {
				burstTime+=scaledDelta;
				if(burstTime>bDelay) {
					burstCounter++;
					if(shotType==ShotType.PLAYER_HOMING_MISSILE) {
						// With no active targets no missile fires, but the burst interval is still
						// used up.
						if(_manager.activeTargets>0) {
							Pool.Instance.addPlayerMissileFromPool(_transform,ShotType.PLAYER_HOMING_MISSILE);
							
							if(fmod) {
								CommonScript.Instance.FMOD_playSound("shoot/shoot-ship-player-rocket",1f);
							} else { CommonScript.Instance.playSound(soundClip,.5f); }
							
						}
					} else {
						if(Pool.Instance.add2DshotFromPool(screenPos,-_transform.eulerAngles.y,shotType)!=null) {
							if(emitParticles) { particles.Emit(1); }
						}
					}
					// Subtracting bDelay keeps the remainder: with bDelay 0.2 and a 0.25 frame,
					// one shot fires and 0.05 carries over. At most one shot fires per frame.
					burstTime-=bDelay;
				}
			}
		}
	}
	
	public void activate() {
		active=true;
	}
}
