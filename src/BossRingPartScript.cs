using UnityEngine;
using System.Collections;

/// <summary>
/// One part of the boss's ring. ActivatePart arms its flamethrower for phase one, ActivateCannon
/// its side and burst cannons for phase two; each weapon is a DestructablePart child, hidden until
/// armed, and each flag says when that phase's weapons are down.
/// </summary>
public class BossRingPartScript : MonoBehaviour {

	public bool flamethrowerDestroyed;
	public bool bPhase2Destroyed;

	private GameObject flamethrower;
	private GameObject sideCannon;
	private GameObject burstCannon;

	void Awake() {
		flamethrower = transform.FindChild("flamethrower").gameObject;
		sideCannon = transform.FindChild("side_cannon").gameObject;
		burstCannon = transform.FindChild("burst_cannon").gameObject;
		flamethrower.SetActive(false);
		sideCannon.SetActive(false);
		burstCannon.SetActive(false);
	}

	IEnumerator ActivatePart() {
		DestructablePart flame = arm(flamethrower, PlayerData.bossFlamethroverHP);
		while (flame.health > 0) {
			yield return new WaitForSeconds(0.2f);
		}
		flamethrowerDestroyed = true;
	}

	IEnumerator ActivateCannon() {
		DestructablePart side = arm(sideCannon, PlayerData.bossSideCannonHP);
		DestructablePart burst = arm(burstCannon, PlayerData.bossBurstCannonHP);
		while (side.health > 0 || burst.health > 0) {
			yield return new WaitForSeconds(0.2f);
		}
		bPhase2Destroyed = true;
	}

	/// <summary>
	/// Shows the weapon and gives it its health, scaled by level as the boss's own parts are.
	/// </summary>
	private DestructablePart arm(GameObject weapon, float hp) {
		weapon.SetActive(true);
		DestructablePart part = weapon.GetComponent<DestructablePart>();
		part.health = part.max_hp = CommonScript.Instance.getScaledValue(hp, PlayerData.healthScaleStart, PlayerData.healthScalePercentage);
		return part;
	}
}
