using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lock-on registry for the player's homing missiles. Each LockableTarget registers its transform
/// once, with a priority, and is switched on and off as it is enabled and disabled; getTarget hands
/// a missile the free active target of highest priority and locks it until unlockTarget.
/// </summary>
public class TargetManager : MonoBehaviour {

	public class Target {
		public Transform transform;
		public IDamageable<float> script;
		public int priority;
		public bool active;
		public bool locked;
	}

	private static TargetManager instance;

	/// <summary>
	/// Falls back to the object named "TargetManager" when read before its Awake, as the pooled guns
	/// and targets do while the pools are built.
	/// </summary>
	public static TargetManager Instance {
		get {
			if (instance == null) {
				instance = GameObject.Find("TargetManager").GetComponent<TargetManager>();
			}
			return instance;
		}
	}

	[HideInInspector]
	public List<Target> targets = new List<Target>();
	[HideInInspector]
	public int activeTargets;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// The target's damage goes to the IDamageable on its object or the nearest parent with one.
	/// </summary>
	public int registerTarget(Transform targetTransform, int priority) {
		IDamageable<float> script = null;
		for (Transform t = targetTransform; t != null && script == null; t = t.parent) {
			script = t.GetComponent(typeof(IDamageable<float>)) as IDamageable<float>;
		}
		Target target = new Target();
		target.transform = targetTransform;
		target.script = script;
		target.priority = priority;
		target.active = true;
		targets.Add(target);
		activeTargets++;
		return targets.Count - 1;
	}

	public void reactivateTarget(int id) {
		if (!targets[id].active) {
			targets[id].active = true;
			activeTargets++;
		}
	}

	public void deactivateTarget(int id) {
		if (id >= 0 && targets[id].active) {
			targets[id].active = false;
			targets[id].locked = false;
			activeTargets--;
		}
	}

	/// <summary>
	/// -1 when every active target is locked.
	/// </summary>
	public int getTarget() {
		int best = -1;
		for (int i = 0; i < targets.Count; i++) {
			if (!targets[i].locked && isActive(i) && (best == -1 || targets[i].priority > targets[best].priority)) {
				best = i;
			}
		}
		if (best != -1) {
			targets[best].locked = true;
		}
		return best;
	}

	public Transform getTargetTransform(int id) {
		return targets[id].transform;
	}

	public bool isActive(int id) {
		return id >= 0 && targets[id].active && targets[id].script != null && targets[id].script.isActive();
	}

	/// <summary>
	/// A player missile reached the target: it takes the missile's damage.
	/// </summary>
	public void hitTarget(int id) {
		if (isActive(id)) {
			targets[id].script.hit(CommonScript.Instance.playerScript.missileDmg);
		}
	}

	public void unlockTarget(int id) {
		if (id >= 0) {
			targets[id].locked = false;
		}
	}
}
