/*
 * Adds mine-cruiser behaviour on top of the EnemyScript on the same object. Each Update reads that
 * script's speed and rotation along with the copies it took at the start of its own Update, tilts
 * four motors by speed and speed change, and banks the hull through gestureAngle.z while a turn is
 * under way, clamping both. specialAction, called with option[0] of an ENEMY_SPECIAL gesture step,
 * plays the door animation or starts the endless SecondaryGun loop. Destroy is the coroutine
 * EnemyScript.hit starts on death.
 */
using UnityEngine;
using System.Collections;

public class MineCruiser : MonoBehaviour, EnemySpecial {
	
	/// <summary>
	/// Motor transforms indexed by FL, FR, RL and RR. eulers holds each motor's speed-based base
	/// tilt, and angleAdd holds the tilt built up from speed changes.
	/// </summary>
	private Transform[] motor;
	private Vector3[] eulers;
	private Vector3[] angleAdd;
	private GameObject door;
	
	//индексы двигателей
	private int FL = 0;
	private int FR = 1;
	private int RL = 2;
	private int RR = 3;
	
	//максимальные углы наклонов моторов
	private float maxXAngle = 45;
	private float maxTiltAngle = 35;
	
	//множители
	private float speedCoef = 10;
	private float deltaSpeedCoef = 30;
	private float deltaTiltEngineCoef = 10;
	
	//скорость выравнивания моторов
	private float lerp = 0.95f;
	
	private EnemyScript enemy;
	
	private float speed;
	private float speedDelta;
	
	private Vector3 angles;
	private Vector3 anglesDelta;
	
	private CommonScript _cmn;
	
	private Transform _transform;
	private EnemyScript _enemy;
	
	private EnemyGun secondary_gun;
	
	//цель
	private LineRenderer laserRenderer;
	private Transform laserAim;
	
	public string FMOD_open_door_name;
	public string FMOD_explosion_name;
	
	// Use this for initialization
	void Start () {	}
	
	/// <summary>
	/// The door and secondary_gun lookups are used directly, so those children must exist. RL and
	/// RR bind to the children named BL and BR.
	/// </summary>
	void Awake() {
		_cmn = CommonScript.Instance;
		_transform = transform;
		_enemy = gameObject.GetComponent<EnemyScript>();
		
		motor = new Transform[4];
		eulers = new Vector3[4];
		angleAdd = new Vector3[4];
		
		//инициализация двигателей
		motor[FL] = transform.Find("body/cruiser_body/motor FL");
		motor[FR] = transform.Find("body/cruiser_body/motor FR");
		motor[RL] = transform.Find("body/cruiser_body/motor BL");
		motor[RR] = transform.Find("body/cruiser_body/motor BR");
		
		door = transform.Find("body/cruiser_body/door").gameObject;
		
		laserAim = transform.Find("laser_aim");
		laserRenderer = transform.GetComponent<LineRenderer>();
		// The laser stays hidden until SecondaryGun shows it.
		laserRenderer.enabled = false;
		enemy = gameObject.GetComponent<EnemyScript>();
		
		secondary_gun = _transform.FindChild("secondary_gun").gameObject.GetComponent<EnemyGun>();
	}
	
	void Update() {
		// The endpoints follow the aim child and the player every frame, even while the laser is
		// hidden, so it appears in place when enabled.
		laserRenderer.SetPosition(0, laserAim.position);
		laserRenderer.SetPosition(1, _cmn.player.transform.position);

		speed = enemy.waveSpeed;
		// lastSpeed minus waveSpeed, which is positive when speed dropped after EnemyScript took
		// its copy.
		speedDelta = enemy.lastSpeed - enemy.waveSpeed;
		
		angles = enemy.originRotation;
		anglesDelta = enemy.lastAngles - angles;
		
		updateSpinAngles();
		updateEnginesAngles();
		
		fixOverhang();
		
		setNewEulers();
	}
	
	
	/// <summary>
	/// OPEN_DOOR plays the door's legacy animation and a sound. SECONDARY_GUN starts a new firing
	/// loop on every call.
	/// </summary>
	public void specialAction(GestureOption type) {
		if (type == GestureOption.OPEN_DOOR) {
			door.animation.Play();
			_cmn.FMOD_playSound(FMOD_open_door_name, 1);
		} else if (type == GestureOption.SECONDARY_GUN) {
			StartCoroutine(SecondaryGun());
		}
	}
	
	//второстепенные пушки
	public IEnumerator SecondaryGun() {
		// Endless cycle: poll every 0.1 s until on screen, show the laser for about 2 s, pause 0.5
		// s, blink it for about 1 s, pause 0.2 s, fire a burst, then rest 3 s. The loop ends only
		// when the object is deactivated, which stops its coroutines.
		while (true) {
			//пока не попадает в область экрана нло будет находиться в покое
			while (!_cmn.isPointInScreen(enemy.screenPos)) {
				yield return new WaitForSeconds(0.1f);
			}
			
			//выстрел чз лазер
			float time = 0;
			laserRenderer.enabled = true;
			while (time < 2) {
				yield return new WaitForSeconds(0.05f);
				time = time + 0.05f;
			}
			
			yield return new WaitForSeconds(0.5f);
			
			time = 0;
			while (time < 1) {
				laserRenderer.enabled = true;
				yield return new WaitForSeconds(0.05f);
				laserRenderer.enabled = false;
				yield return new WaitForSeconds(0.05f);
				time = time + 0.1f;
			}
			
			laserRenderer.enabled = false;
			
			yield return new WaitForSeconds(0.2f);
			
			int i = 0;
			
			// Burst size uses integer division: a Level of 12 gives 2 + 12/5 = 4 shots, 0.2 s
			// apart.
			while (i < 2 + X.i.Level / 5) {
				secondary_gun.emit();
				yield return new WaitForSeconds(0.2f);
				i++;
			}
			
			yield return new WaitForSeconds(3.0f);
		}
	}
	
	//смерть
	public IEnumerator Destroy(GameObject obj) {
		//удаление из формации
		BonusType bonus = _cmn.formationManager.removeFromFormation(_enemy.formationID);
		// Spawns, at the craft's screen position, the bonus returned for removing this member from
		// its formation.
		_cmn.addBonus(_enemy.screenPos, bonus);
		
		_cmn.FMOD_playSoundByDistance(FMOD_explosion_name, Vector3.Distance(_cmn.player.transform.position, _transform.position));

		
		Vector2 interval = _cmn.getCoinInterval(PlayerData.mineCruiserCredits);
		
		// The coin count is random within the interval derived from mineCruiserCredits.
		Pool.Instance.addCredits(_enemy.screenPos, 50, _cmn.getRandomCoinCount((int)interval.x, (int)interval.y), CreditType.CREDIT);
		
		//взрыв
		_cmn.addExplosion(_transform.position, 5000, ExplosionType.ENEMY_02);
		
		//появление трупов
		Pool.Instance.addCorpseFromPool(EnemyType.MINE_CRUISER, transform, _enemy.waveSpeed, -1);
		
		// This comes after every effect because deactivating the object stops this coroutine.
		_enemy.removeFromScene();
		
		//asmall delay 
		yield return new WaitForSeconds(0.1f);

	}
	
	private void updateSpinAngles() {
		//наклонение корпуса в зависимости от угла поворота нло
		if (anglesDelta.y != 0 && enemy.actualGesture < enemy.gestures.Length) {
			// While the heading changes, the bank moves toward -newTurn times the step's angle
			// capped at 90, closing scaledDelta of the gap; newTurn 0.5 on a 90-degree spin
			// targets -45, which fixOverhang caps at -35. gestures is indexed only in this case.
			// Otherwise the bank decays by 0.9*scaledDelta of itself.
			float maxTurn = Mathf.Abs(enemy.gestures[enemy.actualGesture].value);
			if (maxTurn > 90) {
				maxTurn = 90;
			}
			
			enemy.gestureAngle.z = Mathf.Lerp(enemy.gestureAngle.z, -enemy.newTurn * maxTurn, _cmn.scaledDelta);
		} else {
			enemy.gestureAngle.z = enemy.gestureAngle.z - enemy.gestureAngle.z * 0.9f * _cmn.scaledDelta;
		}
	}
	
	private void updateEnginesAngles() {
		//наклонение двигателей при торможении или возрастании скорости
		eulers[FL] = new Vector3(speed * speedCoef, 0, 0);
		eulers[FR] = new Vector3(speed * speedCoef, 0, 0);
		eulers[RL] = new Vector3(speed * speedCoef, 0, 0);
		eulers[RR] = new Vector3(speed * speedCoef, 0, 0);
		
		// Base tilt is speed*10 degrees. For each frame that speed falls by d, every motor's extra
		// tilt drops by 30*d and keeps accumulating, so a fall of 0.01 per frame adds -0.3 degrees
		// per frame.
		if (speedDelta != 0) {
			angleAdd[FL].x = angleAdd[FL].x - speedDelta * deltaSpeedCoef;
			angleAdd[FR].x = angleAdd[FR].x - speedDelta * deltaSpeedCoef;
			angleAdd[RL].x = angleAdd[RL].x - speedDelta * deltaSpeedCoef;
			angleAdd[RR].x = angleAdd[RR].x - speedDelta * deltaSpeedCoef;
		} else {//если торможение или сброс скорости равны 0 - плавно приводим двигатели в горизанонтальное положение
			angleAdd[FL].x = angleAdd[FL].x * lerp;
			angleAdd[FR].x = angleAdd[FR].x * lerp;
			angleAdd[RL].x = angleAdd[RL].x * lerp;
			angleAdd[RR].x = angleAdd[RR].x * lerp;
		}
	}
	
	private void setNewEulers() {
		// Runs after fixOverhang so the clamped sums are applied.
		motor[FL].localRotation = Quaternion.Euler(eulers[FL] + angleAdd[FL]);
		motor[FR].localRotation = Quaternion.Euler(eulers[FR] + angleAdd[FR]);
		motor[RL].localRotation = Quaternion.Euler(eulers[RL] + angleAdd[RL]);
		motor[RR].localRotation = Quaternion.Euler(eulers[RR] + angleAdd[RR]);
	}
	
	private void fixOverhang() {
		//проверка на переваливание двигателей за заданные углы
		for (int i = 0; i < 4; i++) {
			// When base plus extra tilt passes ±45, the base is shifted so the sum sits exactly at
			// the limit: base 5 and extra 50 give 55, so the base becomes 5 + (45 - 55) = -5.
			// angleAdd itself is left unchanged.
			if (eulers[i].x + angleAdd[i].x > maxXAngle) {
				eulers[i].x = eulers[i].x + (maxXAngle - (eulers[i].x + angleAdd[i].x));
			} else if (eulers[i].x + angleAdd[i].x < -maxXAngle) {
				eulers[i].x = eulers[i].x + (-maxXAngle - (eulers[i].x + angleAdd[i].x));
			}
		}
		
		// Holds the hull bank within ±35 degrees.
		if (enemy.gestureAngle.z > maxTiltAngle) {
			enemy.gestureAngle.z = enemy.gestureAngle.z + (maxTiltAngle - enemy.gestureAngle.z);
		} else if (enemy.gestureAngle.z < -maxTiltAngle) {
			enemy.gestureAngle.z = enemy.gestureAngle.z + (-maxTiltAngle - enemy.gestureAngle.z);
		}
	}
}
