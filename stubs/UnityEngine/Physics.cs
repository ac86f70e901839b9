// Stand-in for the engine's physics, plainly: raycasts against enabled box colliders, rigidbodies that fall
// and turn, and contact messages (OnCollisionEnter/Exit, OnTriggerEnter) when boxes meet.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

/// <summary>
/// Moves non-kinematic bodies by gravity and their own velocity, and tests colliders as world-space
/// axis-aligned boxes. No body is pushed out of another, so a contact only raises messages.
/// </summary>
public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

public class Collider : Component {
	public bool enabled = true;
	public bool isTrigger;
	internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
	internal virtual Vector3 LocalSize { get { return Vector3.one; } }

	/// <summary>The world-space box around the collider.</summary>
	public Bounds bounds {
		get {
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
			for (int i = 0; i < 8; i++) {
				Vector3 corner = LocalCenter + Vector3.Scale(LocalSize, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f));
				Vector3 w = transform.TransformPoint(corner);
				min = new Vector3(Mathf.Min(min.x, w.x), Mathf.Min(min.y, w.y), Mathf.Min(min.z, w.z));
				max = new Vector3(Mathf.Max(max.x, w.x), Mathf.Max(max.y, w.y), Mathf.Max(max.z, w.z));
			}
			return new Bounds((min + max) / 2, max - min);
		}
	}
	internal bool Works { get { return enabled && !IsDestroyed && owner.IsLive && gameObject.activeInHierarchy; } }
}

public class BoxCollider : Collider {
	public Vector3 center = Vector3.zero;
	public Vector3 size = Vector3.one;
	internal override Vector3 LocalCenter { get { return center; } }
	internal override Vector3 LocalSize { get { return size; } }
}

public class Rigidbody : Component {
	public float mass = 1;
	public bool isKinematic, useGravity = true, detectCollisions = true;
	public Vector3 velocity, angularVelocity;
	public void WakeUp() {}
	/// <summary>
	/// Divides by mass alone, whereas Unity turns torque into spin through the body's inertia
	/// tensor.
	/// </summary>
	public void AddRelativeTorque(float x, float y, float z) { angularVelocity += transform.TransformDirection(new Vector3(x, y, z)) / mass * Time.deltaTime; }
	public void AddRelativeForce(float x, float y, float z, ForceMode mode) {
		Vector3 f = transform.TransformDirection(new Vector3(x, y, z));
		velocity += mode == ForceMode.Impulse ? f / mass : mode == ForceMode.VelocityChange ? f : mode == ForceMode.Acceleration ? f * Time.deltaTime : f / mass * Time.deltaTime;
	}
}

public class Collision {
	public Collider collider { get; internal set; }
}

public struct RaycastHit {
	public Vector3 point { get; internal set; }
	public Collider collider { get; internal set; }
}

public static class Physics {
	public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	static readonly HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

	/// <summary>The nearest enabled box collider of an active object in the layer mask that the ray meets within the distance.</summary>
	public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
		hit = new RaycastHit();
		float best = distance;
		bool found = false;
		foreach (Collider c in Colliders(Engine.LiveComponents())) {
			if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
			float t;
			if (!Intersect(c, ray, out t) || t > best) continue;
			best = t;
			found = true;
			hit = new RaycastHit { point = ray.GetPoint(t), collider = c };
		}
		return found;
	}

	static List<Collider> Colliders(List<Component> live) { return live.OfType<Collider>().Where(c => c.Works).ToList(); }

	static bool Intersect(Collider c, Ray ray, out float t) {
		Transform tr = c.transform;
		Vector3 o = tr.InverseTransformPoint(ray.origin), d = tr.InverseTransformPoint(ray.origin + ray.direction) - o;
		Vector3 min = c.LocalCenter - c.LocalSize / 2, max = c.LocalCenter + c.LocalSize / 2;
		// Because near starts at zero, a ray that begins inside a box hits it at distance zero,
		// whereas Unity's raycasts don't report a collider the ray starts inside.
		float near = 0, far = float.MaxValue;
		for (int i = 0; i < 3; i++) {
			if (Mathf.Abs(d[i]) < 1e-9f) {
				if (o[i] < min[i] || o[i] > max[i]) { t = 0; return false; }
				continue;
			}
			float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
			near = Mathf.Max(near, Mathf.Min(a, b));
			far = Mathf.Min(far, Mathf.Max(a, b));
		}
		t = near;
		return near <= far;
	}

	/// <summary>Moves the non-kinematic rigidbodies, then sends contact messages for boxes that meet.</summary>
	internal static void Step(float dt) {
		List<Component> live = Engine.LiveComponents();
		List<Collider> colliders = Colliders(live);
		foreach (Rigidbody rb in live.OfType<Rigidbody>()) {
			if (rb.isKinematic) continue;
			if (rb.useGravity) rb.velocity += gravity * dt;
			rb.transform.position += rb.velocity * dt;
			float angle = rb.angularVelocity.magnitude * Mathf.Rad2Deg * dt;
			if (angle > 0) rb.transform.rotation = Quaternion.AngleAxis(angle, rb.angularVelocity) * rb.transform.rotation;
		}
		HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
		Dictionary<Collider, Rigidbody> bodies = colliders.ToDictionary(c => c, BodyOf);
		List<Collider> moving = colliders.Where(c => bodies[c] != null).ToList();
		// Boxes are measured only when something moves that could meet them.
		Dictionary<Collider, Bounds> boxes = moving.Count == 0 ? null : colliders.ToDictionary(c => c, c => c.bounds);
		foreach (Collider a in moving) {
			foreach (Collider b in colliders) {
				Rigidbody ra = bodies[a], rb = bodies[b];
				if (ra == rb || rb != null && moving.IndexOf(b) < moving.IndexOf(a) || !ra.detectCollisions || rb != null && !rb.detectCollisions) continue;
				if (!boxes[a].Intersects(boxes[b])) continue;
				KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
				now.Add(pair);
				if (contacts.Contains(pair)) continue;
				if (a.isTrigger || b.isTrigger) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
				else { Send(a, "OnCollisionEnter", new Collision { collider = b }); Send(b, "OnCollisionEnter", new Collision { collider = a }); }
			}
		}
		foreach (KeyValuePair<Collider, Collider> gone in contacts.Where(p => !now.Contains(p)).ToList()) {
			// Trigger pairs that part get no message here, while Unity sends OnTriggerExit; no
			// Stay messages are sent at all.
			if (gone.Key.isTrigger || gone.Value.isTrigger || gone.Key.IsDestroyed || gone.Value.IsDestroyed) continue;
			Send(gone.Key, "OnCollisionExit", new Collision { collider = gone.Value });
			Send(gone.Value, "OnCollisionExit", new Collision { collider = gone.Key });
		}
		contacts.Clear();
		contacts.UnionWith(now);
	}

	static Rigidbody BodyOf(Collider c) {
		for (Transform t = c.transform; t != null; t = t.parent) {
			Rigidbody rb = t.GetComponent<Rigidbody>();
			if (rb != null) return rb;
		}
		return null;
	}

	static void Send(Collider to, string message, object arg) {
		if (to.IsDestroyed) return;
		to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		Rigidbody rb = BodyOf(to);
		if (rb != null && rb.gameObject != to.gameObject && !rb.IsDestroyed) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}
}
