// Stand-in for the engine's player loop, Instantiate's copying, scene loading, Resources, time, screen,
// input, Application and Debug. The host registers scenes and prefabs and runs frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

/// <summary>What the host drives: scenes, prefabs, frames and the log.</summary>
public static class Engine {
	internal static readonly List<GameObject> roots = new List<GameObject>();
	internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
	internal static List<Component> pendingAwake;
	internal static bool buildingAssets;
	internal static int frameCount;
	static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
	static string levelToLoad;
	static AsyncOperation levelOperation;

	/// <summary>Every log line: Debug output, scenes loaded, sounds played.</summary>
	public static Action<string> Output = Console.WriteLine;
	/// <summary>Exceptions thrown by scripts, logged and kept as the engine keeps going.</summary>
	public static readonly List<Exception> Errors = new List<Exception>();

	public static void Log(string line) { Output(line); }

	public static void RegisterScene(string name, Action build) { scenes[name] = build; if (!sceneOrder.Contains(name)) sceneOrder.Add(name); }
	internal static readonly List<string> sceneOrder = new List<string>();
	public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
	internal static Object LoadResource(string path) {
		Object asset;
		return resources.TryGetValue(path, out asset) ? asset : null;
	}

	/// <summary>Builds a prefab: objects made inside are assets, outside every scene, never woken or updated.</summary>
	public static GameObject Asset(Func<GameObject> build) {
		bool was = buildingAssets;
		buildingAssets = true;
		try { return build(); } finally { buildingAssets = was; }
	}

	/// <summary>Forgets every object and scene, for a fresh start.</summary>
	public static void Reset() {
		roots.Clear(); destroyQueue.Clear(); scenes.Clear(); sceneOrder.Clear(); resources.Clear(); Errors.Clear();
		levelToLoad = null; levelOperation = null; pendingAwake = null; frameCount = 0;
		Time.Reset(); Input.Reset(); Camera.allCameras.Clear();
		Application.loadedLevelName = null;
	}

	/// <summary>Loads a scene at once (as the player does with its first scene).</summary>
	public static void LoadScene(string name) { RequestLevel(name, null); LoadPendingLevel(); }

	/// <summary>One frame of dt seconds: Start, physics, Update, coroutines, animation, LateUpdate, destroys, loads.</summary>
	public static void Step(float dt) {
		frameCount++;
		Time.Advance(dt);
		Input.BeginFrame();
		StartNewBehaviours();
		// Physics is stepped once per frame by the scaled deltaTime, unlike the engine, which
		// steps it in fixed intervals that may run several times or not at all in one frame.
		Physics.Step(Time.deltaTime);
		Broadcast("Update");
		foreach (MonoBehaviour b in LiveBehaviours()) {
			foreach (Coroutine co in b.coroutines.ToArray()) {
				if (b.IsDestroyed || !b.gameObject.activeInHierarchy) break;
				if (!co.done && co.lastFrame != frameCount && Time.time >= co.resumeAt && (co.waitFor == null || co.waitFor.done)) StepCoroutine(b, co);
			}
			b.coroutines.RemoveAll(co => co.done);
		}
		foreach (Component c in LiveComponents()) {
			if (c is Animation) ((Animation)c).Advance(Time.deltaTime);
			else if (c is Animator) ((Animator)c).Advance(Time.deltaTime);
		}
		Broadcast("LateUpdate");
		DestroyDue();
		LoadPendingLevel();
	}

	/// <summary>Sends the message to every started, enabled behaviour still on an active object.</summary>
	static void Broadcast(string message) {
		foreach (MonoBehaviour b in LiveBehaviours()) if (b.started && b.enabled && !b.IsDestroyed && b.gameObject.activeInHierarchy) CallMessage(b, message, null);
	}

	/// <summary>The end of a frame (or of a scene load): what Destroy asked for goes now.</summary>
	static void DestroyDue() {
		foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray()) {
			if (d.Value > Time.time) continue;
			destroyQueue.Remove(d);
			d.Key.DestroyNow();
		}
	}

	static void StartNewBehaviours() {
		for (int pass = 0; pass < 8; pass++) {
			List<MonoBehaviour> fresh = LiveBehaviours().Where(b => !b.started && b.awoken && b.enabled && b.gameObject.activeInHierarchy).ToList();
			if (fresh.Count == 0) return;
			foreach (MonoBehaviour b in fresh) {
				if (b.started || b.IsDestroyed || !b.gameObject.activeInHierarchy) continue;
				b.started = true;
				CallMessage(b, "Start", null);
			}
		}
	}

	/// <summary>The components of active objects; inactive roots (the pools) are not walked.</summary>
	internal static List<Component> LiveComponents() {
		List<GameObject> all = new List<GameObject>();
		foreach (GameObject root in roots.ToArray()) if (root.activeInHierarchy) root.transform.CollectTree(all);
		return all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
	}
	static List<MonoBehaviour> LiveBehaviours() { return LiveComponents().OfType<MonoBehaviour>().ToList(); }

	/// <summary>All live objects, active or not, root first.</summary>
	public static List<GameObject> AllObjects() {
		List<GameObject> all = new List<GameObject>();
		foreach (GameObject root in roots.ToArray()) root.transform.CollectTree(all);
		return all;
	}

	/// <summary>LoadLevel loads at the end of this frame; LoadLevelAsync takes one frame more.</summary>
	internal static void RequestLevel(string name, AsyncOperation op) { levelToLoad = name; levelOperation = op; framesToLoad = op == null ? 0 : 1; }
	static int framesToLoad;

	static void LoadPendingLevel() {
		if (levelToLoad == null) return;
		// framesToLoad is 1 only for LoadLevelAsync, so an asynchronous load always completes
		// exactly one frame after a LoadLevel would, while the engine's may take any number of
		// frames.
		if (framesToLoad-- > 0) return;
		string name = levelToLoad;
		AsyncOperation op = levelOperation;
		levelToLoad = null; levelOperation = null;
		Action build;
		if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
		foreach (GameObject root in roots.ToArray()) if (!root.keepOnLoad) root.DestroyNow();
		destroyQueue.RemoveAll(d => d.Key.IsDestroyed);
		Log("scene loaded: " + name);
		Application.loadedLevelName = name;
		List<Component> pending = pendingAwake = new List<Component>();
		try { build(); } finally { pendingAwake = null; }
		WakeAll(pending);
		DestroyDue();
		if (op != null) op.isDone = true;
		foreach (MonoBehaviour b in LiveBehaviours()) CallMessage(b, "OnLevelWasLoaded", sceneOrder.IndexOf(name));
	}

	internal static void WakeAll(List<Component> list) {
		foreach (Component c in list)
			if (!c.awoken && !c.IsDestroyed && c.gameObject.activeInHierarchy) c.OnObjectActivated();
	}

	// ---- messages and coroutines ----

	static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

	internal static MethodInfo FindMethod(Type type, string name, int args) {
		string key = type.FullName + ":" + name + ":" + args;
		MethodInfo found;
		if (methodCache.TryGetValue(key, out found)) return found;
		for (Type t = type; t != null && found == null; t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (m.Name != name || m.IsGenericMethod) continue;
				int n = m.GetParameters().Length;
				if (n == args) { found = m; break; }
				if (n <= 1 && found == null) found = m;
			}
		}
		return methodCache[key] = found;
	}

	/// <summary>Calls a script's method by name as the engine does, logging what it throws; true when there was one.</summary>
	internal static bool CallMessage(Component c, string name, object arg) {
		MethodInfo m = FindMethod(c.GetType(), name, arg == null ? 0 : 1);
		if (m == null) return false;
		object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
		try {
			object result = m.Invoke(c, args);
			if (result is IEnumerator && c is MonoBehaviour && c.gameObject.activeInHierarchy) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
		} catch (TargetInvocationException e) {
			Exception inner = e.InnerException ?? e;
			Errors.Add(inner);
			Debug.LogError(inner.GetType().Name + ": " + inner.Message + " in " + c.GetType().Name + "." + name + "\n" + inner.StackTrace);
		}
		return true;
	}

	internal static void StepCoroutine(MonoBehaviour owner, Coroutine co) {
		co.lastFrame = frameCount;
		try {
			if (!co.routine.MoveNext()) { co.done = true; return; }
		} catch (Exception e) {
			co.done = true;
			Errors.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + " in coroutine of " + owner.GetType().Name + "\n" + e.StackTrace);
			return;
		}
		object y = co.routine.Current;
		// Any yielded value other than a Coroutine or WaitForSeconds, an AsyncOperation included,
		// lets the coroutine run again on the next frame, unlike the engine, which holds a
		// coroutine that yields an AsyncOperation until that operation is done.
		co.waitFor = y as Coroutine;
		co.resumeAt = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : float.MinValue;
	}
}

/// <summary>Instantiate's copy: a GameObject tree with its components' serialized fields, references inside the tree pointing at the copies.</summary>
static class Prefabs {
	public static Object Clone(Object original, Action<Transform> place) {
		if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
		GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
		// An object that is neither a GameObject nor a Component is returned itself, not copied,
		// unlike the engine's Instantiate, which makes a new copy of it.
		if (source == null) return original;
		Dictionary<object, object> map = new Dictionary<object, object>();
		List<GameObject> sources = new List<GameObject>();
		source.transform.CollectTree(sources);
		bool was = Engine.buildingAssets;
		Engine.buildingAssets = false;
		try {
			foreach (GameObject s in sources) {
				GameObject copy = new GameObject(s == source ? s.name + "(Clone)" : s.name);
				Engine.roots.Remove(copy);
				copy.activeSelfFlag = s.activeSelfFlag;
				copy.layer = s.layer;
				copy.tag = s.tag;
				map[s] = copy;
				map[s.transform] = copy.transform;
				foreach (Component c in s.components) {
					if (c is Transform) continue;
					Component cc = (Component)Activator.CreateInstance(c.GetType());
					copy.AttachComponent(cc);
					map[c] = cc;
				}
			}
		} finally { Engine.buildingAssets = was; }
		foreach (GameObject s in sources) {
			GameObject copy = (GameObject)map[s];
			Transform st = s.transform, ct = copy.transform;
			if (s != source) ct.SetParentInternal((Transform)map[st.parent]);
			ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
			foreach (Component c in s.components) if (!(c is Transform)) CopyFields(c, map[c], map, 0);
		}
		GameObject root = (GameObject)map[source];
		Engine.roots.Add(root);
		if (source.transform.parent == null || place != null) {
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
		}
		if (place != null) place(root.transform);
		List<Component> created = new List<Component>();
		foreach (GameObject s in sources) created.AddRange(((GameObject)map[s]).components);
		if (Engine.pendingAwake != null) Engine.pendingAwake.AddRange(created);
		else Engine.WakeAll(created);
		return (Object)map[original];
	}

	static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins"; }

	static void CopyFields(object from, object to, Dictionary<object, object> map, int depth) {
		bool engine = IsEngineType(from.GetType());
		for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (f.IsInitOnly && !engine || f.IsNotSerialized) continue;
				if (t == typeof(MonoBehaviour)) continue;
				bool serialized = engine || t == typeof(Behaviour) || IsEngineType(t) || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
				if (!serialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				object value;
				if (CloneValue(f.GetValue(from), map, depth, engine, out value)) f.SetValue(to, value);
			}
		}
	}

	static bool CloneValue(object v, Dictionary<object, object> map, int depth, bool engine, out object result) {
		result = v;
		if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return true;
		object mapped;
		if (v is Object) { if (map.TryGetValue(v, out mapped)) result = mapped; return true; }
		if (depth > 7) return false;
		Type type = v.GetType();
		if (v is Array) {
			Array a = (Array)v, copy = Array.CreateInstance(type.GetElementType(), a.GetLongLength(0));
			// Arrays of more than one dimension are copied shallowly here, while the engine does
			// not serialize them, so its copies keep the field's initial value.
			if (a.Rank > 1) { result = a.Clone(); return true; }
			for (int i = 0; i < a.Length; i++) { object e; if (CloneValue(a.GetValue(i), map, depth + 1, engine, out e)) copy.SetValue(e, i); }
			result = copy;
			return true;
		}
		if (v is IList && type.IsGenericType) {
			IList copy = (IList)Activator.CreateInstance(type);
			foreach (object e in (IList)v) { object c; CloneValue(e, map, depth + 1, engine, out c); copy.Add(c); }
			result = copy;
			return true;
		}
		if (v is IDictionary && engine) {
			IDictionary copy = (IDictionary)Activator.CreateInstance(type);
			foreach (DictionaryEntry e in (IDictionary)v) { object c; CloneValue(e.Value, map, depth + 1, engine, out c); copy[e.Key] = c; }
			result = copy;
			return true;
		}
		if (type.IsValueType && (type.Namespace == "UnityEngine" || !type.GetFields().Any(f => !f.FieldType.IsValueType))) return true;
		if (!engine && !type.IsSerializable || typeof(Delegate).IsAssignableFrom(type)) return false;
		object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		CopyFields(v, clone, map, depth + 1);
		result = clone;
		return true;
	}
}

public static class Time {
	public static float deltaTime { get; private set; }
	public static float time { get; private set; }
	public static float realtimeSinceStartup { get; private set; }
	public static int frameCount { get { return Engine.frameCount; } }
	public static float timeScale = 1;
	public static float maximumDeltaTime = 1f / 3f;
	internal static void Advance(float dt) {
		// realtimeSinceStartup grows only by the dt the host passes to Engine.Step, unlike the
		// engine, where it follows the wall clock; so AudioSource playback and touch timing here
		// advance only as the host steps frames.
		realtimeSinceStartup += dt;
		deltaTime = Mathf.Min(dt, maximumDeltaTime) * timeScale;
		time += deltaTime;
	}
	internal static void Reset() { deltaTime = time = realtimeSinceStartup = 0; timeScale = 1; }
}

public static class Screen {
	/// <summary>
	/// Fixed, writable sizes in this stub, unlike the engine, where they are read-only and come
	/// from the actual window or display.
	/// </summary>
	public static int width = 720, height = 1280;
}

public static class SystemInfo {
	/// <summary>
	/// Fixed values in this stub, unlike the engine, which reports the real device.
	/// </summary>
	public static string graphicsDeviceName { get { return "Stand-in"; } }
	public static int graphicsMemorySize { get { return 1024; } }
	public static int processorCount { get { return 4; } }
}

/// <summary>
/// Only three keys exist here, while the engine's KeyCode names every key and button.
/// </summary>
public enum KeyCode { None, Escape, Space }

public struct Touch {
	public int fingerId { get; internal set; }
	public Vector2 position { get; internal set; }
	public Vector2 deltaPosition { get; internal set; }
	public float deltaTime { get; internal set; }
	public TouchPhase phase { get; internal set; }
}
public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

/// <summary>Keys, the mouse and one touch, as the host sets them before a frame.</summary>
public static class Input {
	static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
	static bool pointerDown, pointerWasDown, pointerMoved;
	static Vector2 pointer, lastPointer;
	static float lastTouchTime;

	public static Vector3 mousePosition { get { return pointer; } }
	public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	public static bool GetKeyDown(string name) { return keysDown.Any(k => k.ToString().ToLowerInvariant() == name); }
	public static bool GetMouseButton(int button) { return button == 0 && pointerDown; }
	/// <summary>
	/// The mouse pointer doubles as the single touch here, unlike the engine, where mouse input on
	/// its own gives no touches.
	/// </summary>
	public static int touchCount { get { return pointerDown || pointerWasDown ? 1 : 0; } }
	public static Touch GetTouch(int i) {
		if (i != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
		TouchPhase phase = !pointerWasDown ? TouchPhase.Began : !pointerDown ? TouchPhase.Ended : pointerMoved ? TouchPhase.Moved : TouchPhase.Stationary;
		return new Touch { fingerId = 0, position = pointer, deltaPosition = pointer - lastPointer, deltaTime = Time.realtimeSinceStartup - lastTouchTime, phase = phase };
	}

	/// <summary>The host's input for the next frame: a key held for that frame, the pointer down or up at a pixel.</summary>
	public static void PressKey(KeyCode key) { pendingKeys.Add(key); }
	public static void SetPointer(bool down, float x, float y) { pendingDown = down; pendingPos = new Vector2(x, y); }
	static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
	static bool pendingDown;
	static Vector2 pendingPos;

	internal static void BeginFrame() {
		keysDown.Clear();
		keysDown.UnionWith(pendingKeys);
		pendingKeys.Clear();
		pointerWasDown = pointerDown;
		lastPointer = pointer;
		if (pointerWasDown) lastTouchTime = Time.realtimeSinceStartup;
		pointerDown = pendingDown;
		pointerMoved = pendingPos != pointer;
		pointer = pendingPos;
	}
	internal static void Reset() {
		keysDown.Clear(); pendingKeys.Clear();
		pointerDown = pointerWasDown = pendingDown = false;
	}
}

public enum SystemLanguage { Arabic, Chinese, Czech, Danish, Dutch, English, Finnish, French, German, Greek, Hungarian, Italian, Japanese, Korean, Norwegian, Polish, Portuguese, Russian, Slovak, Spanish, Swedish, Turkish, Ukrainian, Unknown }

public class AsyncOperation : YieldInstruction {
	public bool isDone { get; internal set; }
}

public static class Application {
	public static string loadedLevelName { get; internal set; }
	/// <summary>
	/// A relative folder name here, unlike the engine, which gives a writable folder path chosen by
	/// the platform.
	/// </summary>
	public static string persistentDataPath = "savedata";
	/// <summary>
	/// Fixed to English unless the host sets it, unlike the engine, which reads the language of the
	/// operating system.
	/// </summary>
	public static SystemLanguage systemLanguage = SystemLanguage.English;
	public static int targetFrameRate = -1;
	public static void LoadLevel(string name) { Engine.RequestLevel(name, null); }
	public static void LoadLevel(int index) { Engine.RequestLevel(Engine.sceneOrder[index], null); }
	public static AsyncOperation LoadLevelAsync(string name) {
		AsyncOperation op = new AsyncOperation();
		Engine.RequestLevel(name, op);
		return op;
	}
}

public class TextAsset : Object {
	public string text { get; internal set; }
}

public static class Resources {
	/// <summary>A prefab the host registered under the path, else a text file shipped in the game's Resources.</summary>
	public static Object Load(string path) {
		// Besides host-registered objects, only resources embedded in loaded assemblies are found,
		// and always as TextAsset, unlike the engine, which loads any asset type from the
		// project's Resources folders.
		Object asset = Engine.LoadResource(path);
		if (asset != null) return asset;
		foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
			if (a.IsDynamic) continue;
			string res = a.GetManifestResourceNames().FirstOrDefault(n => Path.ChangeExtension(n, null) == path);
			if (res == null) continue;
			using (StreamReader r = new StreamReader(a.GetManifestResourceStream(res)))
				return new TextAsset { name = Path.GetFileName(path), text = r.ReadToEnd() };
		}
		return null;
	}
}

public static class Debug {
	public static void Log(object message) { Engine.Log("Log: " + message); }
	public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
	public static void LogError(object message) { Engine.Log("Error: " + message); }
}
}
