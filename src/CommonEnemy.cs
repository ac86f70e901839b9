/*
 * Adds banking and death effects to an enemy moved by the EnemyScript on the same object. Each
 * frame, Update reads the enemy's motion, tilts gestureAngle.z toward the current turn and clamps
 * it to ±35 degrees. Destroy plays an explosion sound, removes the enemy from its formation, pays
 * a bonus and credits by enemy type, spawns explosions and removes the enemy from the scene.
 */
using System.Collections;
using UnityEngine;

public class CommonEnemy : MonoBehaviour, EnemySpecial
{
  public AudioClip[] soundClip;

  public string FMOD_explosion_name = string.Empty;

  private Vector3[] angleAdd;
  private EnemyScript enemy;
  private float speed;
  private float speedDelta;
  private Vector3 angles;
  private Vector3 anglesDelta;
  private CommonScript _cmn;
  private Transform _transform;
  private float maxXAngle = 45f;
  private float maxTiltAngle = 35f;
  private float speedCoef = 10f;
  private float deltaSpeedCoef = 30f;
  private float deltaTiltEngineCoef = 10f;
  private float lerp = .95f;

  /// <summary>
  /// Stays true unless soundClip has entries, in which case Destroy plays a random clip instead of
  /// the FMOD event.
  /// </summary>
  private bool fmod = true;

  void Awake()
  {
    _cmn = CommonScript.Instance;
    _transform = transform;
    angleAdd = new Vector3[4];
    enemy = gameObject.GetComponent<EnemyScript>();
    if (soundClip != null && soundClip.Length > 0)
    {
      fmod = false;
    }
  }

  void OnEnable()
  {
    enemy.gestureAngle = Vector3.zero;
  }

  void Update()
  {
    speed = enemy.waveSpeed;
    speedDelta = enemy.lastSpeed - enemy.waveSpeed;
    angles = enemy.originRotation;
    anglesDelta = enemy.lastAngles - angles;

    updateSpinAngles();
    fixOverhang();

  }

  public void specialAction(GestureOption type)
  {

  }

  public IEnumerator Destroy(GameObject obj)
  {
    if (fmod)
    {
      _cmn.FMOD_playSoundByDistance(FMOD_explosion_name, Vector3.Distance(_cmn.player.transform.position, _transform.position));
    }
    else
    {
      _cmn.playSoundByDistance(soundClip[Random.Range(0, soundClip.Length)], Vector3.Distance(_cmn.player.transform.position, _transform.position));
    }
    BonusType bonus = _cmn.formationManager.removeFromFormation(enemy.formationID);
    _cmn.addBonus(enemy.screenPos, bonus);

    Vector2 interval;

    // ENEMY_1 uses scoutCredits, ENEMY_2a uses fighterCredits, and every other type uses
    // missileCruiserCredits.
    if (enemy.enemyType == EnemyType.ENEMY_1)
    {
      interval = _cmn.getCoinInterval(PlayerData.scoutCredits);
    }
    else if (enemy.enemyType == EnemyType.ENEMY_2a)
    {
      interval = _cmn.getCoinInterval(PlayerData.fighterCredits);
    }
    else
    {
      interval = _cmn.getCoinInterval(PlayerData.missileCruiserCredits);
    }

    Pool.Instance.addCredits(enemy.screenPos, 30, _cmn.getRandomCoinCount((int)interval.x, (int)interval.y), CreditType.CREDIT);
    // ENEMY_3 always gets the large effect; other types get a light plus a fragment blast with
    // 1-in-5 odds (integer Random.Range(0, 5) gives 0–4), and a plain enemy blast otherwise.
    if (enemy.enemyType == EnemyType.ENEMY_3)
    {
      CommonScript.Instance.camScript.shakeCam(0.2f, 5f);
      _cmn.addExpLight(3.0f);
      _cmn.addExplosion(_transform.position, 1.1f, ExplosionType.FRAGMENT);
      _cmn.addExplosion(_transform.position, 4000f, ExplosionType.ENEMY_01);
    }
    else if (Random.Range(0, 5) == 0)
    {
      _cmn.addExpLight(3.0f);
      _cmn.addExplosion(_transform.position, 1.0f, ExplosionType.FRAGMENT);
    }
    else
    {
      _cmn.addExplosion(_transform.position, 3000f, ExplosionType.ENEMY_01);
    }
    enemy.removeFromScene();

    yield return new WaitForSeconds(0.1f);
  }

  void updateSpinAngles()
  {
    if (anglesDelta.y != 0f)
    {
      // While the y angle is changing, the tilt approaches -newTurn times the current gesture
      // value, capped at 90; otherwise it decays by 90% of itself per unit of scaledDelta.
      if (enemy.actualGesture < enemy.gestures.Length)
      {
        var angle = Mathf.Abs(enemy.gestures[enemy.actualGesture].value);
        if (angle > 90)
        {
          angle = 90;
        }
        enemy.gestureAngle.z = Mathf.Lerp(enemy.gestureAngle.z, -enemy.newTurn * angle, _cmn.scaledDelta);
      }
    }
    else
    {
      enemy.gestureAngle.z -= enemy.gestureAngle.z * 0.9f * _cmn.scaledDelta;
    }
  }

  void fixOverhang()
  {
    // Adding the limit minus z sets z exactly to the limit, e.g. 50 becomes 35.
    if (enemy.gestureAngle.z > maxTiltAngle)
    {
      enemy.gestureAngle.z += maxTiltAngle - enemy.gestureAngle.z;
    }
    else if (enemy.gestureAngle.z < -maxTiltAngle)
    {
      enemy.gestureAngle.z += -maxTiltAngle - enemy.gestureAngle.z;
    }
  }
}
