using UnityEngine;

/// <summary>
/// Hit test on screen between its object and the pooled 2D shots. It works for the IDamageable on
/// its object or the nearest parent with one, over a box of colliderBounds (half sizes, in pixels of
/// the 720 wide layout) around that one's getScreenPos(). On a target every active player shot in
/// the box deals its damage times the player's dmgMultiplier; on the player (detection PLAYER) the
/// enemy shots do. A shot that hits goes back to its pool and leaves a shot explosion. A target that
/// touches the player trades collision damage with it, once a contact, and is told to stopCollide.
/// </summary>
public class check2Dcollision : MonoBehaviour {

	public CollisionDetectionType detection = CollisionDetectionType.POSITION;
	public Vector2 colliderBounds = new Vector2(60, 60);

	private IDamageable<float> target;
	private MonoBehaviour targetScript;
	private CommonScript _cmn;
	private bool touchingPlayer;

	void Awake() {
		_cmn = CommonScript.Instance;
		for (Transform t = transform; t != null && target == null; t = t.parent) {
			target = t.GetComponent(typeof(IDamageable<float>)) as IDamageable<float>;
		}
		targetScript = target as MonoBehaviour;
	}

	void Update() {
		// A corpse keeps this component after its script is gone; it takes no hits.
		if (targetScript == null || !target.isActive()) {
			return;
		}
		Vector2 center = target.getScreenPos();
		Vector2 halfSize = colliderBounds * _cmn.ratioW;
		Pool pool = Pool.Instance;

		if (detection == CollisionDetectionType.PLAYER) {
			hitByShots(pool._2DEnemyShots_1, pool._2DEnemyShots_1_s, center, halfSize, 1);
			hitByShots(pool._2DEnemyShots_2, pool._2DEnemyShots_2_s, center, halfSize, 1);
			hitByShots(pool._2DEnemyShots_3, pool._2DEnemyShots_3_s, center, halfSize, 1);
			hitByShots(pool._2DEnemyShots_4, pool._2DEnemyShots_4_s, center, halfSize, 1);
			return;
		}

		float multiplier = _cmn.playerScript.dmgMultiplier;
		hitByShots(pool.playerShots1, pool.playerShots1s, center, halfSize, multiplier);
		hitByShots(pool.playerShots2, pool.playerShots2s, center, halfSize, multiplier);
		hitByShots(pool.playerShots3, pool.playerShots3s, center, halfSize, multiplier);

		bool touching = isInside(_cmn.playerScript.getScreenPos(), center, halfSize);
		if (touching && !touchingPlayer && target.isActive() && !_cmn.gameOver) {
			target.hit(_cmn.playerScript.getCollisionDamage());
			_cmn.playerScript.hit(target.getCollisionDamage());
			target.stopCollide();
		}
		touchingPlayer = touching;
	}

	private void hitByShots(GameObject[] shots, _2Dshot[] shotScripts, Vector2 center, Vector2 halfSize, float multiplier) {
		if (shots == null) {
			return;
		}
		for (int i = 0; i < shots.Length; i++) {
			Vector3 hitPosition = shotScripts[i]._transform.position;
			if (!shotScripts[i].active || !isInside(hitPosition, center, halfSize)) {
				continue;
			}
			shots[i].SetActive(false);
			shotScripts[i].active = false;
			_cmn.addExplosion(hitPosition, 1, ExplosionType.SHOT);
			target.hit(shotScripts[i].damage * multiplier);
			if (!enabled || !target.isActive()) {
				return;
			}
		}
	}

	private static bool isInside(Vector2 point, Vector2 center, Vector2 halfSize) {
		return Mathf.Abs(point.x - center.x) <= halfSize.x && Mathf.Abs(point.y - center.y) <= halfSize.y;
	}
}
