// Stand-in for the engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): no engine here, only the rules of that engine generation that the game's scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

/// <summary>
/// Mimics the engine's object lifetime rules. A destroyed object compares equal to null. Changing
/// activation across a tree calls Awake, OnEnable and OnDisable on its components, and
/// MonoBehaviours get coroutines and messages by reflection through the Engine class. Destroy only
/// queues the object with a due time. DestroyNow does the work: it deactivates the object, destroys
/// its children and components, then unlinks it from the roots.
/// </summary>
public class Object {
	internal bool destroyedSelf;
	string objName = "";

	internal virtual bool IsDestroyed { get { return destroyedSelf; } }

	public virtual string name { get { return objName; } set { objName = value; } }

	public static bool operator ==(Object a, Object b) {
		bool aNull = (object)a == null || a.IsDestroyed, bNull = (object)b == null || b.IsDestroyed;
		if (aNull || bNull) return aNull && bNull;
		return ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public static implicit operator bool(Object o) { return o != null; }
	public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsDestroyed; }
	public override int GetHashCode() { return base.GetHashCode(); }
	public override string ToString() { return name + " (" + GetType().Name + ")"; }

	public static Object Instantiate(Object original) { return Prefabs.Clone(original, null); }
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		return Prefabs.Clone(original, (Transform t) => { t.position = position; t.rotation = rotation; });
	}

	public static void Destroy(Object o) { Destroy(o, 0); }
	public static void Destroy(Object o, float delay) {
		if (o == null) return;
		Engine.destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
	}
	public static void DontDestroyOnLoad(Object o) {
		GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
		if (go != null) go.transform.root.gameObject.keepOnLoad = true;
	}
	internal virtual void DestroyNow() { destroyedSelf = true; }
}

public class GameObject : Object {
	internal readonly List<Component> components = new List<Component>();
	internal bool activeSelfFlag = true, keepOnLoad, isAsset;
	Transform cachedTransform;
	public int layer;
	public string tag = "Untagged";

	public GameObject() : this("New Game Object") {}
	public GameObject(string name) {
		this.name = name;
		isAsset = Engine.buildingAssets;
		cachedTransform = new Transform();
		AttachComponent(cachedTransform);
		if (!isAsset) Engine.roots.Add(this);
	}

	public Transform transform { get { return cachedTransform; } }
	public GameObject gameObject { get { return this; } }
	public bool activeSelf { get { return activeSelfFlag; } }
	public bool activeInHierarchy { get { return activeSelfFlag && !IsDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
	internal bool IsLive { get { return !isAsset && !IsDestroyed; } }

	public void SetActive(bool value) {
		if (activeSelfFlag != value) ChangeHierarchy(() => activeSelfFlag = value);
	}
	/// <summary>Makes a change to the tree, then wakes, enables or disables what it turned on or off.</summary>
	internal void ChangeHierarchy(Action change) {
		List<GameObject> tree = new List<GameObject>();
		transform.CollectTree(tree);
		List<GameObject> wasActive = tree.FindAll(g => g.activeInHierarchy);
		change();
		if (!IsLive || Engine.pendingAwake != null) return;
		foreach (GameObject g in tree) {
			bool now = g.activeInHierarchy;
			if (now == wasActive.Contains(g)) continue;
			foreach (Component c in g.components.ToArray()) {
				if (now) c.OnObjectActivated();
				else c.OnObjectDeactivated();
			}
		}
	}

	internal void AttachComponent(Component c) {
		c.owner = this;
		components.Add(c);
	}

	public Component AddComponent(Type type) {
		Component c = (Component)Activator.CreateInstance(type);
		AttachComponent(c);
		if (IsLive && activeInHierarchy) {
			if (Engine.pendingAwake != null) Engine.pendingAwake.Add(c);
			else c.OnObjectActivated();
		}
		return c;
	}
	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

	public Component GetComponent(Type type) {
		foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.IsDestroyed) return c;
		return null;
	}
	public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
	public Component GetComponent(string type) {
		foreach (Component c in components) if (c.GetType().Name == type && !c.IsDestroyed) return c;
		return null;
	}
	public T[] GetComponents<T>() {
		List<T> list = new List<T>();
		foreach (Component c in components) if (c is T && !c.IsDestroyed) list.Add((T)(object)c);
		return list.ToArray();
	}
	public Component GetComponentInChildren(Type type) {
		if (!activeInHierarchy) return null;
		Component c = GetComponent(type);
		if (c != null) return c;
		foreach (Transform child in transform.children) {
			c = child.gameObject.GetComponentInChildren(type);
			if (c != null) return c;
		}
		return null;
	}
	public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
	public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
	public T[] GetComponentsInChildren<T>(bool includeInactive) {
		List<GameObject> tree = new List<GameObject>();
		transform.CollectTree(tree);
		List<T> list = new List<T>();
		foreach (GameObject g in tree)
			if (includeInactive || g.activeInHierarchy) list.AddRange(g.GetComponents<T>());
		return list.ToArray();
	}

	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public Light light { get { return GetComponent<Light>(); } }
	public Animation animation { get { return GetComponent<Animation>(); } }
	public Camera camera { get { return GetComponent<Camera>(); } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

	/// <summary>
	/// Does nothing in this stub, whereas Unity poses the object's transforms as the clip stands at
	/// that time.
	/// </summary>
	public void SampleAnimation(AnimationClip clip, float time) {}

	/// <summary>Calls the named method, public or not, on every component, with one argument or none.</summary>
	public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
	public void SendMessage(string method, object value, SendMessageOptions options) {
		bool received = false;
		foreach (Component c in components.ToArray()) {
			if (!(c is MonoBehaviour) || c.IsDestroyed) continue;
			received |= Engine.CallMessage(c, method, value);
		}
		if (!received && options == SendMessageOptions.RequireReceiver)
			Debug.LogError("SendMessage " + method + " has no receiver on " + name);
	}

	public static GameObject Find(string path) {
		string[] parts = path.Trim('/').Split('/');
		foreach (GameObject root in Engine.roots.ToArray()) {
			if (!root.activeInHierarchy) continue;
			if (parts.Length == 1) {
				GameObject found = FindActiveByName(root, parts[0]);
				if (found != null) return found;
			} else if (root.name == parts[0]) {
				Transform t = root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
		}
		return null;
	}
	static GameObject FindActiveByName(GameObject g, string name) {
		if (!g.activeInHierarchy) return null;
		if (g.name == name) return g;
		foreach (Transform child in g.transform.children) {
			GameObject found = FindActiveByName(child.gameObject, name);
			if (found != null) return found;
		}
		return null;
	}
	/// <summary>
	/// Any string works as a tag here, so an undefined tag simply finds nothing, whereas Unity
	/// throws for a tag that is not defined.
	/// </summary>
	public static GameObject FindGameObjectWithTag(string tag) {
		List<GameObject> all = new List<GameObject>();
		foreach (GameObject root in Engine.roots.ToArray()) root.transform.CollectTree(all);
		return all.Find(g => g.tag == tag && g.activeInHierarchy);
	}

	internal override void DestroyNow() {
		if (IsDestroyed) return;
		if (activeInHierarchy) SetActive(false);
		foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
		foreach (Component c in components.ToArray()) c.DestroyNow();
		transform.SetParentInternal(null);
		Engine.roots.Remove(this);
		destroyedSelf = true;
	}
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public class Component : Object {
	internal GameObject owner;
	internal bool awoken;

	internal override bool IsDestroyed { get { return destroyedSelf || owner == null || owner.destroyedSelf; } }
	public GameObject gameObject { get { return owner; } }
	public Transform transform { get { return owner.transform; } }
	public override string name { get { return owner.name; } set { owner.name = value; } }
	public string tag { get { return owner.tag; } set { owner.tag = value; } }
	[Obsolete] public bool active { get { return owner.activeInHierarchy; } set { owner.SetActive(value); } }

	public Component GetComponent(Type type) { return owner.GetComponent(type); }
	public T GetComponent<T>() { return owner.GetComponent<T>(); }
	public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
	public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
	public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

	public Renderer renderer { get { return owner.renderer; } }
	public Collider collider { get { return owner.collider; } }
	public AudioSource audio { get { return owner.audio; } }
	public Animation animation { get { return owner.animation; } }
	public Camera camera { get { return owner.camera; } }
	public Rigidbody rigidbody { get { return owner.rigidbody; } }
	public ParticleSystem particleSystem { get { return owner.particleSystem; } }
	public GUITexture guiTexture { get { return owner.guiTexture; } }

	internal virtual bool Runs { get { return true; } }
	internal virtual void OnObjectActivated() {
		if (!awoken) { awoken = true; Engine.CallMessage(this, "Awake", null); }
		if (Runs && owner.activeInHierarchy && !IsDestroyed) Engine.CallMessage(this, "OnEnable", null);
	}
	internal virtual void OnObjectDeactivated() {
		if (Runs && awoken) Engine.CallMessage(this, "OnDisable", null);
	}
	internal override void DestroyNow() {
		if (IsDestroyed) return;
		if (owner.activeInHierarchy) OnObjectDeactivated();
		if (awoken) Engine.CallMessage(this, "OnDestroy", null);
		destroyedSelf = true;
		owner.components.Remove(this);
	}
}

public class Behaviour : Component {
	bool enabledFlag = true;
	public bool enabled {
		get { return enabledFlag; }
		set {
			if (enabledFlag == value) return;
			enabledFlag = value;
			if (!awoken || IsDestroyed || !owner.activeInHierarchy) return;
			if (value) Engine.CallMessage(this, "OnEnable", null);
			else Engine.CallMessage(this, "OnDisable", null);
		}
	}
	internal override bool Runs { get { return enabledFlag; } }
}

public class YieldInstruction {}
public class WaitForSeconds : YieldInstruction {
	internal readonly float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
public class Coroutine : YieldInstruction {
	internal readonly IEnumerator routine;
	internal readonly string methodName;
	internal float resumeAt = float.MinValue;
	internal Coroutine waitFor;
	internal int lastFrame;
	internal bool done;
	internal Coroutine(IEnumerator routine, string methodName) { this.routine = routine; this.methodName = methodName; }
}

public class MonoBehaviour : Behaviour {
	internal readonly List<Coroutine> coroutines = new List<Coroutine>();
	internal bool started;

	public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }
	public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
	public Coroutine StartCoroutine(string methodName, object value) {
		MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
		if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started"); return null; }
		return StartRoutine((IEnumerator)m.Invoke(this, value == null ? null : new object[] { value }), methodName);
	}
	Coroutine StartRoutine(IEnumerator routine, string methodName) {
		Coroutine co = new Coroutine(routine, methodName);
		if (!owner.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because " + name + " is inactive"); co.done = true; return co; }
		coroutines.Add(co);
		Engine.StepCoroutine(this, co);
		return co;
	}
	public void StopCoroutine(string methodName) {
		foreach (Coroutine co in coroutines) if (co.methodName == methodName) co.done = true;
	}
	public void StopCoroutine(IEnumerator routine) {
		foreach (Coroutine co in coroutines) if (co.routine == routine) co.done = true;
	}
	public void StopAllCoroutines() {
		foreach (Coroutine co in coroutines) co.done = true;
	}

	internal override void OnObjectDeactivated() {
		base.OnObjectDeactivated();
		StopAllCoroutines();
	}
}

[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute {}
[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute {}
[AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute {}
/// <summary>
/// Drops min and max, unlike Unity's RangeAttribute, which keeps them in its min and max fields.
/// </summary>
public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) {} }
public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) {} }
}
