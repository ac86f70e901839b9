/*
 * Drives a multi-stage boss built from a child center and a ring of BossRingPartScript parts.
 * Awake caches the children, hides every gun and turns off center targeting and collision until
 * ActivateCenter lowers the center, starts the descent and spin, and waits for the center's health
 * to run out before activating each ring part. Update polls shared flags every frame: once every
 * ring part reports flamethrowerDestroyed and the center is down, it starts phase2, which flips
 * the boss and arms the ring cannons and the bottom gun. When those are all gone, Update starts
 * DestroyBoss, the only place here that turns physics on, so OnCollisionEnter can end the round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossScript : MonoBehaviour
{
  public GameObject boss_explosion;
  public GameObject boss_energy;

  private GameObject center;
  private GameObject ring;
  private CommonScript _cmn;
  private Transform _transform;

  /// <summary>
  /// Filled in Awake with only the ring children named exactly "ring_part"; every ring-state check
  /// in Update and in the coroutines goes through this list.
  /// </summary>
  private List<BossRingPartScript> ringParts;

  private Rotate rotateCenter;
  private Rotate rotateRing;
  private Rotate rotateEnergy;

  private GameObject centerGun;
  private GameObject centerBottomGun;
  private GameObject centerBottomGunEnrage;
  private GameObject centerBottomGunEmitter;
  private GameObject centerGunEnrage;
  private DestructablePart centerDestructable;
  private check2Dcollision centerCollision;
  private DestructablePart centerBottomGunPart;

  /// <summary>
  /// Progress flags that this class sets once and never clears: ringDestroyed when all parts report
  /// flamethrowerDestroyed, centerDestroyed when center health reaches 0, bPhase2 when phase2
  /// starts, and bPhase2Destroyed when DestroyBoss is triggered.
  /// </summary>
  private bool ringDestroyed;
  private bool ringDestroyedPhase2;
  private bool activeBottomGun;
  private bool centerDestroyed;
  private bool bPhase2;
  private bool bPhase2Destroyed;
  /// <summary>
  /// Spin targets: StartRotations randomly negates each one, and StopRotations eases from the
  /// stored signed value back to zero.
  /// </summary>
  private float ringRotation = 30f;
  private float centerRotation = 7.5f;

  private bool collide, enrage;

  void Awake()
  {
    // Kinematic with collisions off, so script alone moves the boss and OnCollisionEnter cannot
    // run until DestroyBoss switches physics back on.
    rigidbody.isKinematic = true;
    rigidbody.detectCollisions = false;
    _transform = transform;
    _cmn = CommonScript.Instance;
    ring = _transform.FindChild("ring").gameObject;
    center = _transform.FindChild("center").gameObject;
    center.GetComponent<LockableTarget>().enabled = false;

    centerGun = center.transform.FindChild("center_gun").gameObject;
    centerGun.SetActive(false);
    centerBottomGun = center.transform.FindChild("cannon").gameObject;
    centerBottomGunEnrage = center.transform.FindChild("cannon/center_gun_enrage_2").gameObject;
    centerBottomGunEnrage.SetActive(false);
    centerBottomGun.GetComponent<check2Dcollision>().enabled = false;
    centerBottomGun.GetComponent<LockableTarget>().enabled = false;
    centerBottomGunEmitter = centerBottomGun.transform.FindChild("enemy_gun").gameObject;
    centerBottomGunEmitter.SetActive(false);
    centerBottomGunPart = centerBottomGun.GetComponent<DestructablePart>();
    centerBottomGunPart.health = _cmn.getScaledValue(PlayerData.bossCenterHP2,PlayerData.healthScaleStart,PlayerData.healthScalePercentage);
    centerGunEnrage = center.transform.FindChild("center_gun_enrage").gameObject;
    centerGunEnrage.SetActive(false);
    centerDestructable = center.GetComponent<DestructablePart>();
    centerBottomGunPart.health = centerDestructable.health = _cmn.getScaledValue(PlayerData.bossCenterHP1,PlayerData.healthScaleStart,PlayerData.healthScalePercentage);
    centerCollision = center.GetComponent<check2Dcollision>();
    centerDestructable.enabled = false;
    centerCollision.enabled = false;

    rotateRing = ring.GetComponent<Rotate>();
    rotateCenter = center.GetComponent<Rotate>();
    // Zeroed so neither part spins before StartRotations ramps it in.
    rotateRing.rotation = Vector3.zero;
    rotateCenter.rotation = Vector3.zero;
    ringParts = new List<BossRingPartScript>();
    // foreach over a Transform visits only direct children, so nested objects named ring_part are
    // not collected.
    foreach (Transform part in ring.transform)
    {
      if (part.name.Equals("ring_part"))
      {
        ringParts.Add(part.GetComponent<BossRingPartScript>());
      }
    }
    ringDestroyed = false;
    centerDestroyed = false;
    bPhase2 = false;
    activeBottomGun = false;
    bPhase2Destroyed = false;
    ringDestroyedPhase2 = false;
  }

  void OnCollisionEnter(Collision collision)
  {
    // collide latches, so only the first contact ends the round; EndRound then waits out any
    // dialog and a further 3 s before calling the common EndRound.
    if (!collide)
    {
      collide = true;
      _cmn.musicDuringDialog = true;
      StartCoroutine(EndRound());
      CommonScript.Instance.camScript.shakeCam(0.2f, 10f);
    }
  }

  void Update()
  {
    if (activeBottomGun && !bPhase2Destroyed)
    {
      // Turns the bottom gun toward the player but eases only yaw: LookAt gives the target angle,
      // then LerpAngle moves from the old yaw by scaledDelta*2 of the gap (10% at scaledDelta
      // 0.05), with X pinned at 0 and Z at 180.
      var oldRotation = centerBottomGun.transform.eulerAngles;
      centerBottomGun.transform.LookAt(_cmn.player.transform);
      centerBottomGun.transform.rotation = Quaternion.Euler(0, Mathf.LerpAngle(oldRotation.y, centerBottomGun.transform.eulerAngles.y, _cmn.scaledDelta * 2), 180);
    }
    // Once this is set, the ring branch below no longer switches the enrage gun on.
    if (!centerDestroyed && centerDestructable.health <= 0)
    {
      centerDestroyed = true;
      centerGun.SetActive(false);
      centerGunEnrage.SetActive(false);

    }
    if (!ringDestroyed)
    {
      // allDestroyed stays true for an empty ringParts list, so a boss with no ring_part children
      // counts its ring as gone on the first frame.
      bool allDestroyed = true;
      for (int i = 0; i < ringParts.Count; i++)
      {
        if (!ringParts[i].flamethrowerDestroyed)
        {
          allDestroyed = false;
          break;
        }
      }
      if (allDestroyed)
      {
        ringDestroyed = true;
        // Losing the whole ring while the center still lives swaps the center to its enrage gun.
        if (!centerDestroyed)
        {
          centerGun.SetActive(false);
          centerGunEnrage.SetActive(true);
        }
      }
    }


    // phase2 sets bPhase2 at once, so one phase2 coroutine starts even while the menu is open.
    if (ringDestroyed && centerDestroyed && !bPhase2)
    {
      StartCoroutine(phase2());
    }
    // Phase 2 ends only when the bottom gun's health is at or below 0 and every ring part reports
    // bPhase2Destroyed; oneActive records whether either one still stands.
    if (bPhase2 && !bPhase2Destroyed)
    {
      var oneActive = false;

      if (centerBottomGunPart.health > 0)
      {
        oneActive = true;
        // ringDestroyedPhase2 still holds the previous frame's result here because it is
        // recomputed below, so the enrage bottom gun appears one frame after the last ring part
        // falls.
        if(ringDestroyedPhase2 && !centerBottomGunEnrage.activeInHierarchy)
        {
          centerBottomGunEnrage.SetActive(true);
        }
      }
      else
      {
        centerBottomGunEmitter.SetActive(false);
        centerBottomGunEnrage.SetActive(false);
      }
      ringDestroyedPhase2 = true;
      foreach (BossRingPartScript part in ringParts)
      {
        if (!part.bPhase2Destroyed)
        {
          oneActive = true;
          ringDestroyedPhase2 = false;
          break;
        }
      }
      if (!oneActive)
      {
        // Set before DestroyBoss starts, so the coroutine runs once and the bottom-gun aiming
        // above stops.
        bPhase2Destroyed = true;
        StartCoroutine(DestroyBoss());
      }

    }
  }




  /// <summary>
  /// Coroutine that opens the fight by easing the center's local y to 0 while fading in the alpha
  /// of material 1 over about 2 s.
  /// </summary>
  public IEnumerator ActivateCenter()
  {
    _cmn.gameObject.audio.time = 120;
    enrage = false;
    _cmn.FMOD_playSound("movement/boss-enter", 1f);
    float smoothFrom = center.transform.localPosition.y;
    float time = 0;
    // The loop needs y to be exactly 0; once time/2 reaches 1, SmoothStep returns exactly the
    // target, so it ends after about 40 steps.
    while (center.transform.localPosition.y != 0)
    {
      center.transform.localPosition = new Vector3(0f, Mathf.SmoothStep(center.transform.localPosition.y, 0, time / 2), 0f);

      var c = center.renderer.materials[1].color;
      c.a = time / 2;
      center.renderer.materials[1].color = c;

      yield return new WaitForSeconds(0.05f);
      time += 0.05f;
    }
    // StartMove runs alongside; the boss leaves its parent and arms its center gun, collision and
    // targeting one second into the descent.
    StartCoroutine(StartMove());
    yield return new WaitForSeconds(1);
    transform.parent = null;
    centerGun.SetActive(true);
    centerCollision.enabled = true;
    centerDestructable.enabled = true;
    StartCoroutine(StartRotations());
    center.GetComponent<LockableTarget>().enabled = true;
    // Polls every 0.2 s; below half of max_hp (e.g. under 500 of 1000) the center gun goes off and
    // the enrage gun comes on half a second later, once only.
    while (centerDestructable.health > 0)
    {
      if (centerDestructable.health < centerDestructable.max_hp / 2 && !enrage)
      {
        enrage = true;
        centerGun.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        centerGunEnrage.SetActive(true);
      }
      yield return new WaitForSeconds(0.2f);
    }
    // Ring parts are activated only after the center's health is gone.
    foreach (BossRingPartScript part in ringParts)
    {
      part.StartCoroutine("ActivatePart");
    }
  }

  IEnumerator StartMove()
  {
    float targetPos = -5400f;

    float time = 0;
    // Eases world y toward -5400, using the current y as the start of each step; time/30 reaches 1
    // after about 30 s of 0.03 s waits, when SmoothStep returns the exact target and the loop
    // ends.
    while (_transform.position.y != targetPos)
    {
      _transform.position = new Vector3(_transform.position.x, Mathf.SmoothStep(_transform.position.y, targetPos, time / 30), _transform.position.z);
      yield return new WaitForSeconds(0.03f);
      time += 0.03f;
    }
  }

  IEnumerator StartRotations()
  {
    // Integer Random.Range(0, 2) returns 0 or 1, so each spin direction flips with even odds.
    ringRotation = ringRotation * (Random.Range(0, 2) == 0 ? 1 : -1);
    centerRotation = centerRotation * (Random.Range(0, 2) == 0 ? 1 : -1);

    float time = 0;
    // Ramps both spins from 0 to their targets over about 3 s, but keeps writing until the boss
    // sits at y -5400, that is, for as long as StartMove runs.
    while (_transform.position.y != -5400f)
    {
      rotateCenter.rotation = new Vector3(0, 0f, Mathf.SmoothStep(0, centerRotation, time / 3));
      rotateRing.rotation = new Vector3(0f, Mathf.SmoothStep(0, ringRotation, time / 3), 0);
      yield return new WaitForSeconds(0.03f);
      time += 0.03f;
    }
  }

  IEnumerator StopRotations()
  {
    StartCoroutine(TurnOffMaterials());
    float time = 0;
    // Ends when the ring's y rotation is exactly 0, which happens once time/3 reaches 1.
    while (rotateRing.rotation.y != 0)
    {
      rotateCenter.rotation = new Vector3(0, 0f, Mathf.SmoothStep(centerRotation, 0f, time / 3));
      rotateRing.rotation = new Vector3(0f, Mathf.SmoothStep(ringRotation, 0, time / 3), 0);
      yield return new WaitForSeconds(0.03f);
      time += 0.03f;
    }
  }

  IEnumerator TurnOffMaterials()
  {
    float time = 0;
    var c = center.renderer.materials[1].color;
    // Lowers the alpha of material 1 by 0.025 every 0.05 s, so a full alpha of 1 is gone after 40
    // steps, about 2 s.
    while (c.a > 0)
    {
      c = center.renderer.materials[1].color;
      c.a -= 0.025f;
      center.renderer.materials[1].color = c;
      yield return new WaitForSeconds(0.05f);
      time += 0.05f;
    }

  }

  public IEnumerator phase2()
  {
    bPhase2 = true;
    // Nothing visible happens while the game menu is open.
    while (_cmn.camScript.gameMenuOpened)
    {
      yield return new WaitForSeconds(.1f);
    }
    centerGun.SetActive(false);
    yield return new WaitForSeconds(2f);
    float time = 0;
    // Rolls the boss 180 degrees about z over 6 s of counted time; each wait is 0.017 s scaled by
    // gameTimeScale, while time advances by a fixed 0.017.
    float targetAngle = _transform.eulerAngles.z + 180;
    float startingAngle = _transform.eulerAngles.z;
    while (time < 6f)
    {
      _transform.eulerAngles = new Vector3(_transform.eulerAngles.x, _transform.eulerAngles.y, Mathf.SmoothStep(startingAngle, targetAngle, time / 6));
      yield return new WaitForSeconds(0.017f * _cmn.gameTimeScale);
      time += 0.017f;
    }

    _cmn.musicDuringDialog = true;
    while (_cmn.camScript.gameMenuOpened)
    {
      yield return new WaitForSeconds(.1f);
    }
    // Dialog 2 appears only below level 20; on other levels the dialog loop just waits out any
    // dialog already showing.
    if (X.i.Level < 20)
    {
      _cmn.showDialog(2);
    }
    yield return new WaitForSeconds(.1f);
    while (_cmn.dialog)
    {
      yield return new WaitForSeconds(.1f);
    }
    // Ring cannons start first; 10 s later the bottom gun starts aiming through activeBottomGun in
    // Update, and its emitter, collision and targeting switch on.
    foreach (BossRingPartScript part in ringParts)
    {
      part.StartCoroutine("ActivateCannon");
    }
    yield return new WaitForSeconds(10f);
    activeBottomGun = true;
    centerBottomGunEmitter.SetActive(true);
    centerBottomGun.GetComponent<check2Dcollision>().enabled = true;

    centerBottomGun.GetComponent<LockableTarget>().enabled = true;
  }

  public IEnumerator DestroyBoss()
  {
    // Dialog 3 appears only on level 19, after the menu closes.
    if (X.i.Level == 19)
    {
      while (_cmn.camScript.gameMenuOpened)
      {
        yield return new WaitForSeconds(.1f);
      }
      _cmn.musicDuringDialog = true;
      _cmn.showDialog(3);
    }
    yield return new WaitForSeconds(.2f);
    while (_cmn.dialog)
    {
      yield return new WaitForSeconds(.1f);
    }
    _cmn.FMOD_playSound("explosions/explode-ship-boss", 1f);
    boss_explosion.SetActive(true);
    // Stops game speed and the player's guns, then makes the rigidbody dynamic with collisions so
    // the torque sends the wreck tumbling and it can later reach OnCollisionEnter.
    CommonScript.Instance.setSpeed(0);
    StartCoroutine(StopRotations());
    _cmn.playerScript.activeGuns = false;
    rigidbody.isKinematic = false;
    rigidbody.detectCollisions = true;
    rigidbody.WakeUp();
    rigidbody.AddRelativeTorque(10000f, 10000f, 0);
    // Five shakes and lights 0.3 s apart, then three rounds, each with one debris blast at the
    // center and one fragment blast offset by the same random amount on all three axes, within
    // ±500.
    for (int i = 0; i < 5; i++)
    {
      CommonScript.Instance.camScript.shakeCam(0.2f, 10f);
      _cmn.addExpLight(2.0f);
      yield return new WaitForSeconds(0.3f);
    }
    boss_energy.SetActive(false);
    for (int i = 0; i < 3; i++)
    {
      float rand = Random.Range(-500f, 500f);
      CommonScript.Instance.addExplosion(_transform.position, 30000f, ExplosionType.DEBRIS);
      _cmn.addExplosion(new Vector3(_transform.position.x + rand, _transform.position.y + rand, _transform.position.z + rand), 2.5f, ExplosionType.FRAGMENT);
      yield return new WaitForSeconds(0.3f);
    }
    yield return new WaitForSeconds(2f);
  }

  public IEnumerator EndRound()
  {
    yield return new WaitForSeconds(0.1f);
    while (_cmn.dialog)
    {
      yield return new WaitForSeconds(.1f);
    }
    yield return new WaitForSeconds(3f);
    _cmn.EndRound();
  }
}
