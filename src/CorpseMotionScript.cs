/*
 * Animates a falling wreck that dissolves, spins, drops faster and faster, scrolls with the game
 * and throws off explosions, then deactivates itself after lifeTime. initValues sets mass, which
 * scales the dissolve rate, spin, yaw, explosion spread and blast count. OnEnable resets the
 * dissolve state and starts Explosions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CorpseMotionScript : MonoBehaviour
{
  public float lifeTime = 2f;

  private float randomRotation;

  public float waveSpeed;

  public float duration;

  GameObject model;

  private Transform _Transform;

  private CommonScript _cmn;

  List<Material> model_materials;

  float dissolveAlpha = 1f;
  float mass;
  float dissolveEdge;
  Color dissolveColor;
  float scaledDelta;
  float fallSpeed = 4f;
  void Start()
  {

  }

  void Awake()
  {
    _cmn = CommonScript.Instance;
    duration = 0;
    _Transform = gameObject.transform;
  }

  void OnEnable()
  {
    dissolveAlpha = 1f;
    dissolveEdge = 0;
    dissolveColor = new Color(.2f, .2f, .2f, dissolveAlpha);
    model_materials = CommonScript.getObjectMaterials(gameObject, "Dissolve/Diffuse");
    StartCoroutine(Explosions());
  }
  void OnDisable()
  {
    StopCoroutine("Explosions");
  }

  void Update()
  {
    scaledDelta = Time.deltaTime * CommonScript.Instance.gameTimeScale;
    if (dissolveAlpha > 0)
    {
      dissolveEdge = .1f;
      // Fades at 5/mass per scaled second, so mass 10 goes from alpha 1 to 0 in 2 s.
      dissolveAlpha -= scaledDelta * (5 / mass);
      dissolveColor.a = dissolveAlpha;
      for (var i = 0; i < model_materials.Count; i++)
      {
        model_materials[i].SetColor("_Color", dissolveColor);
      }
    }
    duration += scaledDelta;
    // isRunning keeps Destroy from being started again on each frame of its 50–99 ms wait.
    if (duration > lifeTime && !isRunning)
    {
      StartCoroutine(Destroy());

    }
    _Transform.Rotate(0, 0, randomRotation * _cmn.scaledDelta);
    _Transform.position = new Vector3(_Transform.position.x, _Transform.position.y - fallSpeed * _cmn.scaledDelta, _Transform.position.z);
    // Scrolls along local z by gameSpeed*waveSpeed each frame, without delta scaling.
    _Transform.Translate(0, 0, -(CommonScript.Instance.gameSpeed * waveSpeed));
    // Fall speed grows by 1000 per scaled second; Destroy resets it to 4, so a reused corpse
    // starts slow.
    fallSpeed += 1000 * _cmn.scaledDelta;
  }

  public void initValues(float _mass)
  {
    mass = _mass;
    // Heavier wrecks spin and yaw less: mass 2 gives 30–40 degrees per second, in either
    // direction.
    randomRotation = Random.Range(60f, 80f) / _mass;
    if (Random.Range(0, 2) == 0)
    {
      randomRotation = -randomRotation;
    }
    _Transform.Rotate(0, Random.Range(-25f, 25f) / _mass, 0);

  }


  bool isRunning;
  IEnumerator Destroy()
  {
    isRunning = true;

    yield return new WaitForSeconds(Random.Range(50, 100) / 1000f);
    fallSpeed = 4f;
    duration = 0;
    gameObject.SetActive(false);
    isRunning = false;
  }

  IEnumerator Explosions()
  {
    var _pos = _Transform.position;
    var randomPos = mass * 50;
    yield return new WaitForSeconds(Random.Range(.2f, .3f));
    CommonScript.Instance.camScript.shakeCam(0.2f, 5f);
    CommonScript.Instance.addExplosion(new Vector3(_pos.x + Random.Range(-randomPos, randomPos), _pos.y + Random.Range(-randomPos, randomPos), _pos.z + Random.Range(-randomPos, randomPos)), Random.Range(0.8f, 1.5f), ExplosionType.FRAGMENT);
    // One ENEMY_02 blast every 0.1 s for (int)mass / 2 rounds (3 for mass 7) around the current
    // position; every third round has a 1-in-3 chance of an extra shake and fragment blast.
    for (int i = 0; i < (int)mass / 2; i++)
    {
      _pos = _Transform.position;
      CommonScript.Instance.addExplosion(new Vector3(_pos.x + Random.Range(-randomPos, randomPos), _pos.y + Random.Range(-randomPos, randomPos), _pos.z + Random.Range(-randomPos, randomPos)), 2000f, ExplosionType.ENEMY_02);
      yield return new WaitForSeconds(0.1f);
      if (i % 3 == 0 && Random.Range(0, 3) == 0)
      {
        CommonScript.Instance.camScript.shakeCam(0.2f, 5f);
        CommonScript.Instance.addExplosion(new Vector3(_pos.x + Random.Range(-randomPos, randomPos), _pos.y + Random.Range(-randomPos, randomPos), _pos.z + Random.Range(-randomPos, randomPos)), Random.Range(0.8f, 1.5f), ExplosionType.FRAGMENT);
        yield return new WaitForSeconds(Random.Range(.1f, .3f));
      }
    }

  }
}
