/*
 * Runs a ground cannon that counts itself as a structure, wakes when the player comes within
 * activeDistance along z, turns its tower toward the player and fires in pairs. Update handles
 * activation and aiming, ActivateGun is the firing loop, and hit applies damage, blinking on a hit
 * it survives and starting Destroy on a fatal one. Destroy pays out credits, disables collision,
 * plays staged explosions and swaps the tower and base for the corpse. OnEnable resets the state,
 * so a re-enabled cannon works again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CannonScript_1 : MonoBehaviour, IDamageable<float>
{
  /// <summary>
  /// Compared only against the gap in z, not the full 3D distance.
  /// </summary>
  public float activeDistance = 5000f;
  public float delay = 0.5f;
  public float health = 800f;
  public GameObject shot;
  public GameObject corpse;

  private GameObject tower;
  private GameObject towerBase;
  private GameObject player;
  private GameObject look_direction;
  private GameObject explosion_position;
  private Transform _transform;

  [HideInInspector]
  public EnemyGun emitter_1;

  [HideInInspector]
  public Vector2 screenPos;

  private bool active = false;
  /// <summary>
  /// Makes Awake add this cannon to totalStructures only once.
  /// </summary>
  private bool addTotal = true;
  private bool destroyed = false;


  private float deltaTime;
  private cameraScript camScript;
  private check2Dcollision collisionScript;
  /// <summary>
  /// isActive reports this flag; death and disabling clear it, while active stays true after death
  /// so Update does not start the gun again.
  /// </summary>
  private bool _active;
  private CommonScript _cmn;

  List<Material> model_materials;
  List<Color> model_original_colors;

  public string explosion_sound;

  void Awake()
  {
    _cmn = CommonScript.Instance;
    if (addTotal)
    {
      _cmn.totalStructures++;
      addTotal = false;
    }
    player = _cmn.player;
    camScript = Camera.main.gameObject.GetComponent<cameraScript>();
    collisionScript = gameObject.GetComponent<check2Dcollision>();
    model_materials = CommonScript.getObjectMaterials(gameObject, "Diffuse");
    model_original_colors = new List<Color>();
    model_original_colors.Clear();
    // Colors are saved by index so Blink can restore material j from model_original_colors[j].
    for (var i = 0; i < model_materials.Count; i++)
    {
      model_original_colors.Add(model_materials[i].color);
    }
    health = _cmn.getScaledValue(PlayerData.BurstHP,PlayerData.healthScaleStart,PlayerData.healthScalePercentage);
  }

  void Start()
  {
    _transform = transform;
    emitter_1 = _transform.FindChild("cannon_tower/gun/enemy_gun").gameObject.GetComponent<EnemyGun>();
    explosion_position = _transform.FindChild("explosion_position").gameObject;
    tower = _transform.FindChild("cannon_tower").gameObject;
    towerBase = _transform.FindChild("base").gameObject;
    look_direction = _transform.FindChild("look_direction").gameObject;
  }

  void OnEnable()
  {
    _active = false;
    // Health is reset on every enable, and so are the firing, activation, destroyed and
    // destroy-running flags, so the cannon activates, fires and takes hits again.
    active = false;
    destroyed = false;
    isRunning = false;
    health = _cmn.getScaledValue(PlayerData.BurstHP,PlayerData.healthScaleStart,PlayerData.healthScalePercentage);
    if (collisionScript)
    {
      collisionScript.enabled = true;
    }
  }

  void OnDisable()
  {
    _active = false;
    if (collisionScript)
    {
      collisionScript.enabled = false;
    }
  }

  public bool isActive()
  {
    return _active;
  }

  void Update()
  {
    // Refreshed every frame so the credits from Destroy start where the cannon appears on screen.
    screenPos = Camera.main.WorldToScreenPoint(_transform.position);
    scaledDelta = _cmn.scaledDelta;

    if (!active)
    {
      //calculate virtual distance
      if (Mathf.Abs(player.transform.position.z - _transform.position.z) < activeDistance)
      {
        _active = true;
        active = true;
        StartCoroutine(ActivateGun());
      }
    }
    else
    {
      if (!destroyed)
      {
        if (look_direction)
        {
          // Points a helper object at the player; the tower then slerps 5% of the way toward it
          // each frame at timeScale 1, and the next line keeps only the yaw.
          look_direction.transform.LookAt(player.transform);
        }
        else
        {
          look_direction = gameObject.transform.FindChild("look_direction").gameObject;
        }

        if (tower)
        {
          tower.transform.rotation = Quaternion.Slerp(tower.transform.rotation, look_direction.transform.rotation, 0.05f * Time.timeScale);
          tower.transform.rotation = Quaternion.Euler(0, tower.transform.rotation.eulerAngles.y, 0);
        }
        else
        {
          tower = gameObject.transform.FindChild("cannon_tower").gameObject;
        }
        deltaTime += scaledDelta;
      }
    }
  }

  public void hit(float dmg)
  {
    // Damage counts only after activation and is ignored while Destroy is running.
    if (active && !isRunning)
    {
      health -= dmg;

      // At 0 or less (e.g. health 100 hit for 150 leaves -50), the counters and combo are bumped
      // and destruction starts.
      if (health <= 0f)
      {
        _cmn.structuresDestroyed++;

        ComboManager.Instance.addCombo();
        _active = false;
        StopCoroutine("ActivateGun");
        StartCoroutine("Destroy");
      }
      else
      {
        StartCoroutine("Blink");
      }
    }
  }

  bool isRunning;
  IEnumerator Destroy()
  {
    StopCoroutine("ActivateGun");
    _cmn.FMOD_playSoundByDistance(explosion_sound, Vector3.Distance(_cmn.player.transform.position, _transform.position));

    isRunning = true;
    // A scale between 0.5 and 1.5 sizes both the camera shakes and the explosions.
    var explosionScale = Random.Range(.5f, 1.5f);

    var interval = _cmn.getCoinInterval(PlayerData.buildingCredits);
    Pool.Instance.addCredits(screenPos, 30, _cmn.getRandomCoinCount((int)interval.x, (int)interval.y), CreditType.CREDIT);
    stopCollide();
    destroyed = true;
    CommonScript.Instance.camScript.shakeCam(0.2f * explosionScale, 5f * explosionScale);
    var randomPos = 200f;
    var _pos = _transform.position;
    if (explosion_position != null)
    {
      _pos = explosion_position.transform.position;
    }
    CommonScript.Instance.addExplosion(_transform.position, 20000f * explosionScale, ExplosionType.DEBRIS);
    CommonScript.Instance.addExplosion(_transform.position, 1f * explosionScale, ExplosionType.FRAGMENT);
    // Three extra blasts land within ±200 on each axis of explosion_position (or of the cannon
    // itself), 50–99 ms apart; the model swaps to the corpse during the second.
    for (var i = 0; i < 3; i++)
    {
      CommonScript.Instance.camScript.shakeCam(0.2f * explosionScale, 5f * explosionScale);
      CommonScript.Instance.addExplosion(new Vector3(_pos.x + Random.Range(-randomPos, randomPos), _pos.y + Random.Range(-randomPos, randomPos), _pos.z + Random.Range(-randomPos, randomPos)), 4000f * explosionScale, ExplosionType.ENEMY_02);
      if (i == 1)
      {
        CommonScript.changeSpecularShaderColor(gameObject, new Color(0.1f, 0.1f, 0.1f));
        tower.SetActive(false);
        towerBase.SetActive(false);
        corpse.SetActive(true);


      }
      yield return new WaitForSeconds(Random.Range(50, 100) / 1000f);
    }
    isRunning = false;

  }

  public Vector2 getScreenPos()
  {
    return screenPos;
  }

  public void stopCollide()
  {
    gameObject.GetComponent<check2Dcollision>().enabled = false;
  }

  IEnumerator Blink()
  {
    // Sets every material to blinkColor for 0.1 s, then restores the saved colors.
    for (int j = 0; j < model_materials.Count; j++)
    {
      model_materials[j].color = _cmn.blinkColor;
    }
    yield return new WaitForSeconds(.1f);
    for (int j = 0; j < model_materials.Count; j++)
    {
      model_materials[j].SetColor("_Color", model_original_colors[j]);
    }
  }

  public float gunDelay;
  float scaledDelta;
  /// <summary>
  /// After gunDelay plus 1 s, fires two shots 0.5 s apart in every 2.5 s cycle; health is checked
  /// before each shot so a cannon killed mid-cycle stays silent.
  /// </summary>
  IEnumerator ActivateGun()
  {
    yield return new WaitForSeconds(gunDelay);
    animation["cannon_1"].speed = 3f;
    yield return new WaitForSeconds(1f);
    while (health > 0f)
    {
      if (health > 0)
      {
        emitter_1.emit();
        animation.Play("cannon_1");
      }
      yield return new WaitForSeconds(0.5f);
      if (health > 0)
      {
        emitter_1.emit();
        animation.Play("cannon_1");
      }

      yield return new WaitForSeconds(2f);
    }
  }

  public float getCollisionDamage()
  {
    return PlayerData.generalCollisionDmg;
  }
}
