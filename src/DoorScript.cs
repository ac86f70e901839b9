/*
 * Drives a door. An anim-type door starts its animation once the camera comes within
 * activeDistance along z, and from then on matches the door_open clip speed to the game time scale
 * every frame. shake plays the door sound with a volume that falls with z distance, restarts the
 * sparks and shakes the camera.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
	public enum DoorType
	{
		anim,	//открывается по анимации
		shoot,	//по выстрелу если погасли искры* от пробоин
		fix		//после залатывания дыр
	}
	
	public DoorType doorType = DoorType.anim;		//тип двери
	public float activeDistance = 5000;		//активация анимации двери, если расстояние между игроком и дверью меньше этого
	private float soundRange = 13000;			//дальность слышимости звуков двери
	private Animation anim;
	private GameObject sparks;
	private Transform _transform;
	private bool active;
	
	void Start()
	{
		if (doorType == DoorType.anim) {
			// Only anim doors look up sparks; other types keep sparks null, so makeSparks does
			// nothing for them.
			Transform sparksChild = gameObject.transform.FindChild("sparks");
			sparks = sparksChild ? sparksChild.gameObject : null;
			if (sparks) {
				sparks.SetActive(false);
			}
			
		}
		
		_transform = transform;
	}
	
	void Awake()
	{
		_transform = transform;
	}
	
	void Update()
	{
		
		if (doorType == DoorType.anim)
		{
			if (!active)
			{
				if (Mathf.Abs(CommonScript.Instance.camScript.transform.position.z - _transform.position.z) <= activeDistance)
				{
					active = true;
					anim = gameObject.GetComponent<Animation>();
					anim.Play();
					anim.playAutomatically=true;
				}
			}
			else
			{
				anim["door_open"].speed = CommonScript.Instance.gameTimeScale;
			}
		}
	}
	
	public void shake()
	{
		float dist = Mathf.Abs(CommonScript.Instance.camScript.transform.position.z - _transform.position.z);
		if (dist > soundRange) {
			dist = soundRange;
		}
		
		// Volume falls linearly from 1 at the door to 0 at soundRange or beyond; at 6500 away it
		// is 0.5.
		gameObject.audio.volume = (soundRange-dist)/soundRange;
		gameObject.audio.Play();
		makeSparks();
		CommonScript.Instance.camScript.shakeCam(0.2f, 5f);
	}
	
	public void makeSparks() {
		
		if (sparks) 
		{
			// Turning the sparks off and then on restarts the effect even while it is already
			// playing.
			sparks.SetActive(false);
			sparks.SetActive(true);
		}
	}
	
}
