/*
 * Drives one reusable enemy craft through a scripted list of gesture steps, moves it along its
 * local -Z axis at a speed that eases toward a target, takes hits, and removes itself after it
 * stays off screen. Each Update first stores the previous rotation and speed for companion scripts
 * and refreshes screenPos. It then runs the current gesture step, resets the rotation to
 * originRotation, moves the craft, applies drift queued by moveTo, and finally adds gestureAngle
 * on top. Gesture progress lives in gestures and actualGesture, and nextGesture clears the spin
 * counters. reset, called from OnEnable and removeFromScene, returns per-flight state to its
 * defaults.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//===================================================
//меняемые данные для редактирования движения нло:
// 1. - originRotation - основной угол вращения х, у, z
// 1.1. - gestureAngle - угол вращения при выполнении жеста
// 2. - moveRotX - вращение по х при перемещении
// 3. - moveRotY - вращение по у при перемещении
// 4. - moveToX - сдвиг по оси х
// 5. - moveToY - сдвиг по оси у
//===================================================


public class EnemyScript : MonoBehaviour, IDamageable<float> {
	
	public float mass = 1;
	public GameObject explode;
	public GameObject explode_part;
	public GameObject smoke;
	
	private int EXP_PARTS = -999;
	private int EXP_CORPSE = 10;
	private int EXP_PLAIN = 50;
	
	/// <summary>
	/// Copy of waveSpeed taken at the start of each Update, so a companion script can compare it
	/// with the current waveSpeed to get the speed change.
	/// </summary>
	public float lastSpeed;
	public float waveSpeed;
	private float originWaveSpeed;
	public bool sleep;
	public bool shake;
	public DeathType deathType;
	/// <summary>
	/// Stays -1 until a formation assigns an index; MineCruiser.Destroy passes it to
	/// removeFromFormation.
	/// </summary>
	[HideInInspector] public int formationID = -1;


	
	private cityScript _cityScript;
	
	/// <summary>
	/// Current hit points. reset() refills it from defaultHealth, which only setHealth writes;
	/// before any setHealth call both are 0.
	/// </summary>
	private int health;
	private int defaultHealth;
	private float hitCounter;
	private float counter;
	
	public Transform model;
	public Transform enemy_model;
	
	
	
	public Transform _transform;
	
	private WaveManager myManager;
	private int myId;
	
	private float rotation_knock;
	
	//move
	private float moveRotX;
	private float moveRotY;
	private float moveToX;
	private float moveToY;
	/// <summary>
	/// Rate per second at which updatePositionFollow pays out queued drift.
	/// </summary>
	private float followRate;
	
	//угол вращения нло, в процессе полета нло может перемещаться, вращение
	//нло будет постоянной, в то время как gestureAngle будет меняться при выполнении жестов
	public Vector3 originRotation = Vector3.zero;
	
	/// <summary>
	/// Extra rotation added to originRotation only in the final rotation of Update; MineCruiser
	/// writes its z to bank the hull.
	/// </summary>
	[HideInInspector] public Vector3 gestureAngle = Vector3.zero;
	
	private bool death;
	
	private WaveGesture[] gesture;
	
	//===
	//gestures
	//===
	private float	acceleration = 1;
	private float 	baseSpinSpeed = 60;
	private float 	spinSpeed = 60;
	private float 	baseRadius = 1;
	private float 	spinRadius = 1;
	
	
	
	private LifeTime lifeTime;
	private bool slowDown;
	private float slowTo;
	
	private bool burstFire;
	private bool aiming;
	private int burstCounter;
	private float burstDelay;
	
	private float waitTime;
	
	//interlace (fyling lek snake)
	[HideInInspector] public int interlaceVal = 1;
	
	
	/// <summary>
	/// Steps run in order by updateGesture. actualGesture indexes the running step and may pass the
	/// end of the array, which stops gesture processing.
	/// </summary>
	[HideInInspector] public GestureStruct[] gestures;
	[HideInInspector] public int actualGesture;
	
	public EnemyType enemyType;
	private Transform nav_target;
	
	[HideInInspector] public ExplosionsLight expLight;
	
	//screen position of enemy
	public Vector2 screenPos;

	private Vector3 originModelRot;
	private GameObject gun;
	private Transform engines;

	private int ID;
	private bool _active = false;
	/// <summary>
	/// Speed that updateSpeed eases waveSpeed toward; set by setWaveSpeed and by SET_SPEED steps.
	/// </summary>
	private float targetSpeed;
	
	private CommonScript _cmn;
	
	private EnemySpecial specialScript;
	
	/// <summary>
	/// originRotation as it was at the start of Update; MineCruiser subtracts the current value
	/// from it to detect turning.
	/// </summary>
	public Vector3 lastAngles;
	
	private GameObject _smoke;
	
	/// <summary>
	/// Materials found with the Diffuse filter; model_original_colors keeps their colors at the
	/// same indices so they can be restored after a blink.
	/// </summary>
	private List<Material> model_materials;
	private List<Color> model_original_colors;
	
	private Transform glow;
	
	private float scaledDelta;
	
	//timer for next state change by time
	private float changeStateIn;
	
	//positions for next state changing
	private float lastPositionDelta;
	
	//used by interlace
	private bool interlace = false;
	
	
	//просто для вычислений смещения
	private Vector3 translateFrom = new Vector3(-9999, -9999, -9999);
	
	//смещение, которое надо выполнить (пересчитывается, оно 0, 0, 0 если перемещение выполнено)
	private Vector3 translateTo = new Vector3(-9999, -9999, -9999);
	
	private float translateStart;
	
	//угол спирали, вокруг которой двигается нло
	private float startSpin = -9999;
	
	//сюда записывается угол поворота за 1 кадр
	[HideInInspector] public float newTurn;
	
	private float gestureSpeed;
	
	//куда поворачивать - направо или налево
	private float courseHeading = 1;
	
	//коэффициент для процесса стабилизации
	private float balanceInc;
	
	//общая продолжительность спирали (в градусах)
	private float spinDuration = 0;

	//поправка на отклонения от заданной допуск
	private float balanceTreshold = 0.1f;
	
	//сколько за всё время было сделано поваротов на жест (сколько градусов) - для резкого окончания выполнения жеста
	private float totalRotated = 0;
	
	private float rotationInc = 0;
	
	/// <summary>
	/// Seconds a SPIN step lasts, computed on the step's first frame.
	/// </summary>
	private float targetSpinDuration = 10;
	/// <summary>
	/// Seconds per degree at spinRadius 1 and waveSpeed 1, used in that computation.
	/// </summary>
	private float defaultAngleTime = 0.0555f;
	
	private float nav_duration = 0;
	/// <summary>
	/// Index passed to getNavPoint for RANDOM_NAV_POINT; it starts at 7 and is re-rolled every 3
	/// seconds.
	/// </summary>
	private int nav_id = 7;
	private float new_angle = 0;
	
	private float max_lean = 30;
	
	private float randomZAngle = 0;
	private float randomZAngleTarget = 0;
	private float randomAngleDuration = 0;
	private float randomAngleInterval = 0.5f;
	
	private float lifeDuration = 0;
	private float offScreenDuration = 0;
	
	private float loopSpeed = 3;
	private float backLoop = 180;
	private float sideLoop = 180;
	// Use this for initialization
	void Start () {	}
	
	/// <summary>
	/// Caches components and child lookups once per object. enemy_model falls back to a child named
	/// body, and its starting local rotation is kept so reset can restore it.
	/// </summary>
	void Awake() {
		_cmn = CommonScript.Instance;		
		_transform = gameObject.transform;
		
		// 2 plus a value from -0.5 to 0.5, so each craft drifts at a rate between 1.5 and 2.5.
		followRate = 2 + Random.Range(-5f, 5f)/10f;
		
		randomAngleDuration = Random.Range(0, randomAngleInterval * 10)/10;

		setGestureOptions();		
		counter = Random.Range(0f, 10f)/10f;
		
		
		enemy_model = transform.Find("enemy_model");
		if (!enemy_model) {
			enemy_model = transform.Find("body");
		}
		
		if (enemy_model) {
			originModelRot = enemy_model.localEulerAngles;
		}
		
		// Captures the original colors now so Blink can put them back later.
		model_materials = CommonScript.getObjectMaterials(gameObject, "Diffuse");
		
		model_original_colors = new List<Color>();
		model_original_colors.Clear();
		
		for (int i = 0; i < model_materials.Count; i++) {
			model_original_colors.Add(model_materials[i].color);
		}
		
		model = transform.Find("enemy_model/Object03");
		engines = transform.Find("body/engines");
		
		//gun
		if (transform.Find("enemy_gun")) {
			gun = transform.Find("enemy_gun").gameObject;
		}
		
		glow = transform.Find("glow");
		if (glow) {
			glow.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Runs on every activation. It takes a fresh ID from CommonScript, hides the guns, restores
	/// material colors in case a blink was cut off by deactivation, and resets flight state.
	/// </summary>
	void OnEnable() {
		_active = true;
		setId();
		activateGuns(false);
		resetBlink();
		
		reset();
		
	}
	
	void OnDisable() {
		if (glow) {
			glow.gameObject.SetActive(false);
		}
		_active = false;
	}
	
	public bool isActive() {
		return _active;
	}
	
	public void activateGuns(bool _activate) {
		if (gun) {
			gun.SetActive(_activate);
		}
	}  
	
	/// <summary>
	/// Damage applies only while the craft is alive and screenPos is inside the screen, so
	/// off-screen craft can't be hit. A dmg of -1 kills outright; any other dmg is truncated to int
	/// after the bonus below, so 2.7 removes 2 points.
	/// </summary>
	public void hit(float dmg) {	
		//делать это надо только тогда когда враг в экрана игрока
		if (!death && _cmn.isPointInScreen(screenPos)) {
			hitCounter = 0.05f;
			
			if (dmg == -1) {
				health = 0;
				
			} else {
				// An interceptor whose special script reports neither gun takes four times the
				// damage: 5 becomes 5 + 15 = 20. The cast relies on setEnemyType having chosen the
				// interceptor component.
				if (enemyType == EnemyType.INTERCEPTOR && !((interceptor)specialScript).gunLeft && !((interceptor)specialScript).gunRight) {
					dmg = dmg + dmg * 3;
				}
				
				health -= (int)dmg;
			}
			
			// death is set before any cleanup, so further hits are ignored. With a special script,
			// its Destroy coroutine handles effects and removal; it is started only while the
			// object is active, because StartCoroutine fails on an inactive object.
			if (health <= 0) {
				
				ComboManager.Instance.addCombo();
				
				death = true;

				if (shake) {
					_cmn.camScript.shake = 1.5f;
				}
				
				if (specialScript == null) {
					Destroy();
				} else if (gameObject.activeInHierarchy) {
					StartCoroutine(specialScript.Destroy(gameObject));
					_cmn.enemiesKilled++;
				}
				
				// The wave manager is told using myId from setId(int), not the ID taken in
				// OnEnable.
				if (myManager) {
					myManager.RemoveEnemy(myId);
				}

				if (sleep) {
					CommonScript.sleep(0.01f, 0.1f);
				}
			} else if (gameObject.activeInHierarchy)  {
				StartCoroutine(Blink());
			} 
		}
	}
	
	/// <summary>
	/// Returns per-flight state to its defaults; the -9999 values mark that no translate or spin
	/// step has started. spinRadius goes back to baseRadius so a RADIUS option from an earlier
	/// flight doesn't carry over.
	/// </summary>
	public void reset()
	{
		lifeTime = LifeTime.DESTROY;
		offScreenDuration = 0;
		
		waitTime = 0;
		rotationInc = 0;
		
		originRotation = Vector3.zero;
		
		backLoop = 180;
		sideLoop = 180;
		
		actualGesture = 0;
		
		lifeDuration = 0;
		
		//resetting moves
		moveToX = 0;
		moveToY = 0;
		translateFrom = new Vector3(-9999, -9999, -9999);
		translateTo = new Vector3(-9999, -9999, -9999);
		totalRotated = 0;
		spinRadius = baseRadius;
		
		death = false;
		health = defaultHealth;

		//спираль
		spinDuration = 0;
		
		startSpin = -9999;
		
		//жест Flow, приближение и отклонение от нло в экранных координатах
		lastPositionDelta = 0;
		
		//сбрасываем исполнение жеста Interlace на простой полет
		interlace = false;
		
		if (enemy_model) {
			enemy_model.localPosition = Vector3.zero;
			enemy_model.localRotation = Quaternion.Euler(originModelRot);
		}
		
		if (glow) {
			glow.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Order matters here. The gesture step runs while the transform still has last frame's
	/// rotation or a LookAt result, so TRANSLATE moves along those axes. resetTransform then sets
	/// originRotation before the forward move, so the craft travels without gestureAngle, which is
	/// added only at the end.
	/// </summary>
	void Update() {
		lastAngles = originRotation;
		lastSpeed = waveSpeed;
		
		scaledDelta = _cmn.scaledDelta;
		
		screenPos = Camera.main.WorldToScreenPoint(_transform.position);
		
		updateGesture();
		resetTransform();
		updateWaveMove();
		updatePositionFollow();
		
		//для тряски при попадании
		if (rotation_knock != 0) {
			// Each frame removes 8*scaledDelta of the remaining knock.
			rotation_knock = Mathf.Lerp(rotation_knock, 0, 8 * scaledDelta);
		}

		_transform.rotation = Quaternion.Euler(originRotation + gestureAngle);
	}
	
	
	//исполнение жестов, которые нло должны были передвинуть
	private void updateGesture() {
		// No step runs once actualGesture passes the end of the list, but updateSpeed below still
		// eases the speed every frame.
		if (gestures != null  && actualGesture < gestures.Length) {
			if (gestures[actualGesture].gesture == WaveGesture.GUNS_UNACTIVE) {
				activateGuns(false);
				nextGesture();
			} else if (gestures[actualGesture].gesture == WaveGesture.GUNS_ACTIVE) {
				activateGuns(true);
				nextGesture();
			} else if (gestures[actualGesture].gesture == WaveGesture.WAIT) {
				// Accumulates scaled time until it exceeds the step value in seconds. waitTime is
				// cleared after advancing so the next WAIT starts from 0.
				waitTime += scaledDelta;
				
				if (waitTime > gestures[actualGesture].value) {
					nextGesture();
					waitTime = 0;
				}
			}  else if (gestures[actualGesture].gesture == WaveGesture.FOLLOW_PLAYER) {
				
				if (glow) {
					glow.gameObject.SetActive(true);
				}
				
				// LookAt is used only to read the heading to the player. The +180 is needed
				// because the craft flies along local -Z, and resetTransform later overwrites this
				// rotation. Each frame the heading closes scaledDelta of the gap.
				_transform.LookAt(_cmn.player.transform);
				
				new_angle = Mathf.LerpAngle(
					originRotation.y,
					_transform.localEulerAngles.y + 180,
					1 * scaledDelta
				);
				
				// Bank is 1.5 times this frame's turn with the sign flipped: originRotation.y 10
				// and new_angle 12 give (10-12)*-1.5 = 3 degrees added to z. The change is skipped
				// when it would reach ±45.
				float delta_angle = (originRotation.y - new_angle) * -1.5f;
				originRotation.y = new_angle;
				
				int maxBank = 45;
				if (delta_angle > 0) {
					if (originRotation.z + delta_angle < maxBank) {
						originRotation.z += delta_angle;
					}
				} else {
					if (originRotation.z + delta_angle > -maxBank) {
						originRotation.z += delta_angle;
					}
				}
			}  else if (gestures[actualGesture].gesture == WaveGesture.RANDOM_NAV_POINT) {
				
				// Picks a new nav point index from 0 to 8 every 3 seconds and steers toward it the
				// same way as FOLLOW_PLAYER.
				nav_duration += scaledDelta;
				if (nav_duration > 3) {
					nav_duration = 0;
					nav_id = Random.Range(0, 9);
				}
				
				_transform.LookAt(_cmn.getNavPoint(nav_id));
				
				new_angle = Mathf.LerpAngle(
					originRotation.y,
					_transform.localEulerAngles.y + 180,
					1 * scaledDelta
				);

				float delta_angle = (originRotation.y - new_angle) * -1.5f;
				originRotation.y = new_angle;
				
				int maxBank = 45;
				if (delta_angle > 0) {
					if (originRotation.z + delta_angle < maxBank) {
						originRotation.z += delta_angle;
					}
				} else {
					if (originRotation.z + delta_angle > -maxBank) {
						originRotation.z += delta_angle;
					}
				}
			} else if (gestures[actualGesture].gesture == WaveGesture.NEXT_STATE_POS_H) {
				// Advances when the craft's height, as a fraction of the screen, crosses the step
				// value. With value 0.5, a previous delta of 0.1 (at 0.6) and a new one of -0.05
				// (at 0.45) multiply to a negative, so the step ends. A delta of exactly 0 counts
				// as not sampled and is read again next frame.
				if (lastPositionDelta == 0) {
					lastPositionDelta = (screenPos.y / Screen.height) - gestures[actualGesture].value;
				} else {
					float posY = (screenPos.y / Screen.height) - gestures[actualGesture].value;
					
					//если произведение отрицательное, значит они лежат по разные стороны от нужной точки,
					//значит надо переходить в новое состояние
					if (posY * lastPositionDelta < 0) {
						lastPositionDelta = 0;
						nextGesture();
					} else {
						lastPositionDelta = posY;
					}
				}
				
			} else if (gestures[actualGesture].gesture == WaveGesture.NEXT_STATE_POS_W) {
				if (lastPositionDelta == 0) {
					// Same crossing test on the horizontal fraction, with fake3DmoveX subtracted
					// from the screen x first.
					lastPositionDelta = ((screenPos.x - _cmn.fake3DmoveX) / Screen.width) - gestures[actualGesture].value;
				} else {
					float posX = ((screenPos.x - _cmn.fake3DmoveX) / Screen.width) - gestures[actualGesture].value;
					
					//если произведение отрицательное, значит они лежат по разные стороны от нужной точки,
					//значит надо переходить в новое состояние
					if (posX * lastPositionDelta < 0) {
						lastPositionDelta = 0;
						nextGesture();
					} else {
						lastPositionDelta = posX;
					}
				}
				
			} else if (gestures[actualGesture].gesture == WaveGesture.NEXT_STATE_TIME) {
				//переходит к след. действиям по прошествии определенного времени
				changeStateIn = gestures[actualGesture].value;
				// The value is stored in changeStateIn, and the step advances in the same frame
				// without waiting.
				nextGesture();
			} else if (gestures[actualGesture].gesture == WaveGesture.INTERLACE) {
				// Any nonzero value turns interlace on, which multiplies later SPIN directions by
				// interlaceVal.
				if (gestures[actualGesture].value == 0) {
					interlace = false;
				} else {
					interlace = true;
				}
				
				nextGesture();
			} else  if (gestures[actualGesture].gesture == WaveGesture.SPIN) {
				//определяем 1 выполнение жеста, чтобы задать нужные переменные
				if (startSpin == -9999) {
					//начальный угол с которого начинается спираль, нужен для вычисления выполнения жеста
					startSpin = originRotation.y;
					// Duration grows with the angle and shrinks with radius and speed: value 90,
					// spinRadius 1 and waveSpeed 0.5 give 90*0.0555/1/0.5, about 10 seconds. A
					// RADIUS option of 2 halves spinRadius and doubles the duration.
					targetSpinDuration = Mathf.Abs(gestures[actualGesture].value) * defaultAngleTime / spinRadius / waveSpeed;
				}
				
				//множитель направления поворота (-1 или 1)
				float direction = (gestures[actualGesture].value > 0 ? 1 : -1) * (interlace ? interlaceVal : 1);
				
				spinDuration += _cmn.scaledDelta;
				// SmoothStep gives the total angle that should be covered by now, eased at both
				// ends. Subtracting totalRotated leaves only this frame's share, which is signed
				// by direction and subtracted from the heading. MineCruiser reads newTurn for
				// banking.
				newTurn = (Mathf.SmoothStep(0, Mathf.Abs(gestures[actualGesture].value), spinDuration / targetSpinDuration) - totalRotated) * direction;
				totalRotated += Mathf.Abs(newTurn);
				
				if (spinDuration >= targetSpinDuration) {
					//если был выполнен, то переходим к следующему жесту
					
					//final angle
					originRotation.y = startSpin - gestures[actualGesture].value * (interlace ? interlaceVal : 1);
					
					// Clearing the marker lets the next SPIN step record its own start angle.
					startSpin = -9999;
					
					spinDuration = 0;
					
					nextGesture();
				} else {
					originRotation.y -= newTurn;
				}
			}  else if (gestures[actualGesture].gesture == WaveGesture.SET_LIFETIME) {
				// Value 0 selects DESTROY, where updateWaveMove culls the craft after 3 seconds
				// off screen; -1 selects OFF_SCREEN; any other value leaves lifeTime unchanged.
				if (gestures[actualGesture].value == 0) {
					lifeTime = LifeTime.DESTROY;
				} else if (gestures[actualGesture].value == -1) {
					lifeTime = LifeTime.OFF_SCREEN;
				}
				nextGesture();
			} else if (gestures[actualGesture].gesture == WaveGesture.SET_SPEED) {
				// Only the target changes; updateSpeed reaches it at acceleration units per
				// second.
				targetSpeed = gestures[actualGesture].value;
				nextGesture();
			} else if (gestures[actualGesture].gesture == WaveGesture.SET_ACCELERATION) {
				acceleration = gestures[actualGesture].value;
				nextGesture();
			} else if (gestures[actualGesture].gesture == WaveGesture.ENEMY_SPECIAL) {
				//добавляем спец действие на время выполнения жеста
				specialScript.specialAction(gestures[actualGesture].option[0]);
				//переходим к следующему жесту
				nextGesture();
			} else if (gestures[actualGesture].gesture == WaveGesture.TRANSLATE) {
				//идет инициализация перемещения
				if (translateFrom.x == -9999) {
					// On the first frame, any option the step lacks comes back from getOption as
					// -9999.
					translateFrom = Vector3.zero;
					translateTo = new Vector3(getOption(gestures[actualGesture], GestureOption.X), getOption(gestures[actualGesture], GestureOption.Y), getOption(gestures[actualGesture], GestureOption.Z));
					gestureSpeed = getOption(gestures[actualGesture], GestureOption.SPEED);
				}
				

				// An axis moves by a fixed dist per frame while more than one step remains, and a
				// remainder of one step or less is dropped. With X 0.5 and dist 0.2 the remainder
				// goes 0.5, 0.3, 0.1, so the craft moves 0.4.
				float dist = gestureSpeed * scaledDelta;
				
				bool finished = true;
				
				if (Mathf.Abs(translateTo.x) > dist && translateTo.x != 0) {
					if (translateTo.x > 0) {
						translateTo.x -= dist;
						_transform.Translate(dist, 0, 0);
					} else {
						translateTo.x += dist;
						_transform.Translate(-dist, 0, 0);
					}
					
					finished = false;
				}
				
				if (Mathf.Abs(translateTo.y) > dist && translateTo.y != 0) {
					if (translateTo.y > 0) {
						translateTo.y -= dist;
						_transform.Translate(0, dist, 0);
					} else {
						translateTo.y += dist;
						_transform.Translate(0, -dist, 0);
					}
					
					finished = false;
				}
				
				if (finished) { //если выполнено, то переходим к следующему жесту
					// Restoring the markers lets the next TRANSLATE step initialize again.
					translateFrom = new Vector3(-9999, -9999, -9999);
					translateTo = new Vector3(-9999, -9999, -9999);
					nextGesture();
				}
				
			} else if (gestures[actualGesture].gesture == WaveGesture.GOTO_GESTURE) {
				// This is a relative jump. Subtracting 1 cancels the increment in nextGesture, so
				// from index 5 a value of -3 lands on 2. A value of 0 re-enters the same step
				// every frame.
				actualGesture = actualGesture + ((int)gestures[actualGesture].value - 1);
				nextGesture();
			}
		}
		
		updateSpeed();
	}

	/// <summary>
	/// Moves waveSpeed toward targetSpeed by acceleration*scaledDelta and clamps it so it never
	/// overshoots. From 1 toward 0.5 with acceleration 2 and scaledDelta 0.1 it goes 0.8, 0.6, then
	/// 0.4, which is clamped to 0.5.
	/// </summary>
	private void updateSpeed() {
		if (targetSpeed > waveSpeed) {
			waveSpeed += acceleration * scaledDelta;
			if (targetSpeed < waveSpeed) {
				waveSpeed = targetSpeed;
			}
		} else if (targetSpeed < waveSpeed) {
			waveSpeed -= acceleration * scaledDelta;
			if (targetSpeed > waveSpeed) {
				waveSpeed = targetSpeed;
			}
		}
		
		if (engines) {
			// The engines child sits back along -Z by 150 units per unit of speed.
			engines.localPosition = new Vector3(0, 0, waveSpeed * -150);
		}
	}
	
	private void updateCourse(float _course) {
		originRotation.y = originRotation.y % 360;
		
		if (originRotation.y < 0) {
			originRotation.y = originRotation.y + 360;
		}
		
		if (Mathf.Abs(originRotation.y) != _course) {
			float calcDif = originRotation.y - _course;
			
			originRotation.y += courseHeading *  spinSpeed * scaledDelta;

			if (calcDif * (originRotation.y - _course) < 0) {
				originRotation.y = _course;
			}
		}
		
		steadyPlane();
	}
	
	//выравнивает нло до горизонтального положения
	private void steadyPlane() {
		
		if (Mathf.Abs(originRotation.z) > balanceTreshold) {
			originRotation.z = Mathf.Lerp(originRotation.z, 0, 1 * scaledDelta);
		} else {
			originRotation.z = 0;
		}
	}
	
	//переходит к следующему жесту
	public void nextGesture() {
		//для спирали
		startSpin = -9999;
		rotationInc = 0;
		totalRotated = 0;

		actualGesture++;
		setGestureOptions();
	}

	
	/// <summary>
	/// moveToX and moveToY hold drift still owed. Each frame a followRate*scaledDelta share is
	/// applied and removed, so the drift decays geometrically: 1 with rate 2 and scaledDelta 0.1
	/// moves 0.2 and leaves 0.8. Lerp clamps its factor to 1, so a long frame pays out all of it.
	/// </summary>
	private void updatePositionFollow() {
		//плавное перемещение
		float driftX = Mathf.Lerp(0, moveToX, followRate * scaledDelta);
		float driftY = Mathf.Lerp(0, moveToY, followRate * scaledDelta);
		
		moveToX = moveToX - driftX;
		moveToY = moveToY - driftY;
		
		float maxDistortion = 15f;
		
		// The tilt values mirror the remaining drift and are capped at ±15.
		moveRotX = -moveToX;
		if (moveRotX > maxDistortion) {
			moveRotX = maxDistortion;
		} else if (moveRotX < -maxDistortion) {
			moveRotX = -maxDistortion;
		}

		moveRotY = -moveToY;
		if (moveRotY > maxDistortion) {
			moveRotY = maxDistortion;
		} else if (moveRotY < -maxDistortion) {
			moveRotY = -maxDistortion;
		}
		
		// Drift is in local space, and the y drift goes on local Z.
		_transform.Translate(driftX, 0, driftY);
	}
	
	//добавляет вращение
	private void resetTransform() {
		_transform.rotation = Quaternion.Euler(originRotation);
	}
	
	private void updateWaveMove() {
		// Each frame moves the craft gameSpeed*waveSpeed along local -Z; the step is not scaled by
		// frame time.
		_transform.Translate(0, 0, -(_cmn.gameSpeed * waveSpeed));
		
		// Only DESTROY craft are culled, and only after more than 3 seconds off screen in a row,
		// because coming back on screen zeroes the timer.
		if (lifeTime == LifeTime.DESTROY) {
			if (!_cmn.isPointInScreen(screenPos)) {
				if (offScreenDuration > 3) {
					if (myManager) {
						myManager.RemoveEnemy(myId);
					}
					removeFromScene();
				} else {
					offScreenDuration += scaledDelta;
				}
			} else {
				offScreenDuration = 0;
			}
		}
	}
	
	private void Destroy() {

	}
	
	//menyaem pozitsiy unidy
	public void moveTo(float posX, float posY) {
		// Drift requests add up and are paid out gradually by updatePositionFollow.
		moveToX += posX;
		moveToY += posY;
	}
	
	public void addManager(WaveManager _manager) {
		myManager = _manager;
	}
	
	public void setId(int _id)
	{
		myId = _id;
	}
	
	public void setHealth(int _health)
	{
		// Also sets defaultHealth, so reset restores this value on later activations.
		defaultHealth = _health;
		health = _health;
	}
	
	public int getHealth()
	{
		return health;
	}
	
	public void setOriginRotation(Vector3 _rotation)
	{
		originRotation = _rotation;
	}
	
	public void setWaveSpeed(float _speed)
	{
		// Setting current and target together means no easing happens at the start.
		originWaveSpeed = _speed;
		waveSpeed = _speed;
		targetSpeed = _speed;
	}
	
	public void setGesture(WaveGesture[] _gesture)
	{
		gesture = _gesture;
	}
	
	public void setGestures(GestureStruct[] _gestures)
	{
		gestures = _gestures;
	}
	
	/// <summary>
	/// The special script is looked up only on the first call. Types not listed leave it null, and
	/// hit() then takes the path without a special destroy coroutine.
	/// </summary>
	public void setEnemyType(EnemyType _type) {
		enemyType = _type;
		
		if (specialScript == null) {
			if (enemyType == EnemyType.MINE_CRUISER) {
				specialScript = gameObject.GetComponent<MineCruiser>();
			} else if (enemyType == EnemyType.INTERCEPTOR) {
				specialScript = gameObject.GetComponent<interceptor>();
			} else if (enemyType == EnemyType.ENEMY_3) {
				specialScript = gameObject.GetComponent<CommonEnemy>();
			} else if (enemyType == EnemyType.ENEMY_1) {
				specialScript = gameObject.GetComponent<CommonEnemy>();
			} else if (enemyType == EnemyType.ENEMY_2a) {
				specialScript = gameObject.GetComponent<CommonEnemy>();
			}
		}
	}
	
	public void setLifeTime(LifeTime _lifeTime) {
		lifeTime = _lifeTime;
	}
	
	/// <summary>
	/// reset runs before lifeTime is set, so OFF_SCREEN replaces the DESTROY that reset writes;
	/// deactivation then triggers OnDisable.
	/// </summary>
	public void removeFromScene() {
		_active = false;
		reset();
		lifeTime = LifeTime.OFF_SCREEN;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Fetches the cityScript component on first use and caches it.
	/// </summary>
	public void enableCityScript(bool _enabled) {
		if (_cityScript) {
			_cityScript.enabled = _enabled;
		} else {
			_cityScript = gameObject.GetComponent< cityScript >();
			_cityScript.enabled = _enabled;
		}
	}
	
	public Transform getTransform() {
		return _transform;
	}
	
	public Vector2 getScreenPos() {
		return screenPos;
	}
	
	public void stopCollide() {
		
	}
	
	/// <summary>
	/// Private overload used by OnEnable. It sets ID from CommonScript, which is separate from the
	/// myId used with the wave manager.
	/// </summary>
	void setId() {
		ID = _cmn.getId();
	}
	
	/// <summary>
	/// Returns the value paired with the first matching option type, or -9999 when the step has
	/// none.
	/// </summary>
	private float getOption(GestureStruct gesture, GestureOption optionType) {
		if (gesture.option.Length > 0) {
			for (int i = 0; i < gesture.option.Length; i++) {
				if (gesture.option[i] == optionType) {
					return gesture.optionVal[i];
				}
			}
		}
		
		return -9999;
	}
	
	private void DeleteOption(GestureOption optionType) {
		if (gestures[actualGesture].option.Length > 0) {
			for (int i = 0; i < gestures[actualGesture].option.Length; i++) {
				if (gestures[actualGesture].option[i] == optionType) {
					gestures[actualGesture].option[i] = GestureOption.PLAIN;
				}
			}
		}
	}
	
	/// <summary>
	/// Only a RADIUS option has an effect: spinRadius becomes baseRadius divided by its value, so 2
	/// gives 0.5. A step without it keeps the previous radius until reset.
	/// </summary>
	private void setGestureOptions() {
		if (gestures != null && actualGesture < gestures.Length) {
			for (int i = 0; i < gestures[actualGesture].option.Length; i++) {
				if (gestures[actualGesture].option[i] == GestureOption.RADIUS) {
					spinRadius = baseRadius * (1 / gestures[actualGesture].optionVal[i]);
				}
			}
		}
	}

	/// <summary>
	/// Flashes every material to blinkColor for 0.1 seconds, then restores the saved colors.
	/// </summary>
	IEnumerator Blink() {
		for (int i = 0; i < model_materials.Count; i++) {
			model_materials[i].color = _cmn.blinkColor;
		}
		yield return new WaitForSeconds(0.1f);
		resetBlink();
	}
	
	void resetBlink() {
		for (int i = 0; i < model_materials.Count; i++) {
			// Colors are matched by index to those captured in Awake.
			model_materials[i].SetColor("_Color", model_original_colors[i]);
		}
	}
	
	public float getCollisionDamage() {
		return PlayerData.generalCollisionDmg;
	}
}
