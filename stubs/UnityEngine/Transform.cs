// Stand-in for the engine's Transform: a parent/child tree with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

/// <summary>
/// Keeps a tree of parent and child transforms and derives world position, rotation and scale by
/// walking up the parents. Setting parent keeps the world pose and re-roots the object, much as
/// Unity does.
/// </summary>
public enum Space { World, Self }

public class Transform : Component, IEnumerable {
	internal readonly List<Transform> children = new List<Transform>();
	Transform parentTransform;
	public Vector3 localPosition = Vector3.zero;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 localScale = Vector3.one;

	public Transform parent {
		get { return parentTransform; }
		set {
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			gameObject.ChangeHierarchy(() => SetParentInternal(value));
			position = pos;
			rotation = rot;
			Vector3 ps = value == null ? Vector3.one : value.lossyScale;
			localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
		}
	}
	internal void SetParentInternal(Transform p) {
		if (parentTransform != null) parentTransform.children.Remove(this);
		parentTransform = p;
		if (p != null) { p.children.Add(this); Engine.roots.Remove(gameObject); }
		else if (gameObject.IsLive && !Engine.roots.Contains(gameObject)) Engine.roots.Add(gameObject);
	}
	public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
	public int childCount { get { return children.Count; } }
	public Transform GetChild(int i) { return children[i]; }
	public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

	/// <summary>A child by name, or by an "a/b" path; active or not.</summary>
	public Transform Find(string path) {
		Transform t = this;
		foreach (string part in path.Split('/')) {
			t = t.children.Find(c => c.name == part);
			if (t == null) return null;
		}
		return t;
	}
	public Transform FindChild(string path) { return Find(path); }

	internal void CollectTree(List<GameObject> list) {
		list.Add(gameObject);
		foreach (Transform c in children) c.CollectTree(list);
	}

	public Vector3 position {
		get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
		set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
	}
	public Quaternion rotation {
		get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
		set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
	}
	public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
	public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
	public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
	public Vector3 forward { get { return rotation * Vector3.forward; } }

	public Vector3 TransformPoint(Vector3 p) {
		Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
		return parentTransform == null ? local : parentTransform.TransformPoint(local);
	}
	public Vector3 InverseTransformPoint(Vector3 p) {
		if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
		Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
		return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
	}
	public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

	public void Translate(Vector3 v) { Translate(v, Space.Self); }
	public void Translate(Vector3 v, Space space) { position += space == Space.Self ? TransformDirection(v) : v; }
	public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
	public void Translate(float x, float y, float z, Space space) { Translate(new Vector3(x, y, z), space); }
	public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
	public void Rotate(Vector3 euler, Space space) {
		if (space == Space.Self) localRotation = localRotation * Quaternion.Euler(euler);
		else rotation = Quaternion.Euler(euler) * rotation;
	}
	public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
	public void RotateAround(Vector3 point, Vector3 axis, float angle) {
		Quaternion q = Quaternion.AngleAxis(angle, axis);
		position = point + q * (position - point);
		rotation = q * rotation;
	}
	public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
	public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
	public void LookAt(Vector3 target, Vector3 up) {
		if ((target - position).sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(target - position, up);
	}
}
}
