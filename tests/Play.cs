// Test helper: a fresh start of the game through the host's session, as a new process would have it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play {
	public readonly Session Session;
	public readonly string Data;
	public readonly List<string> Log = new List<string>();

	public Play(string data = null, string lang = "English") {
		Statics.Restore();
		Data = data ?? NewDataFolder();
		Engine.Output = Log.Add;
		Session = new Session(Data, 720, 1280, 1, lang);
	}

	public static string NewDataFolder() {
		return Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));
	}

	public Play Run(params string[] lines) {
		foreach (string line in lines) Session.Run(line);
		Assert.Empty(Engine.Errors);
		return this;
	}

	public GameObject Find(string path) { return Session.Find(path); }

	public string Text(string path) {
		GameObject go = Find(path);
		Assert.True(go != null, path + " is not shown");
		return go.GetComponent<tk2dTextMesh>().text;
	}

	public bool Logged(string part) { return Log.Any(l => l.Contains(part)); }

	public T Get<T>(string path) {
		GameObject go = Find(path);
		Assert.True(go != null, path + " is not shown");
		return go.GetComponent<T>();
	}

	/// <summary>The hangar's shop, its first tutorial closed.</summary>
	public Play OpenShop() {
		Run("wait 1", "click btn_shop", "wait 1");
		if (Find("TextWindow(Clone)") != null) Run("click TextWindow(Clone)/btn_back", "wait 0.5");
		return this;
	}

	/// <summary>Plays the given level from the hangar, its story dialog read through.</summary>
	public Play StartLevel(int level) {
		X.i.Level = level;
		Run("click btn_play", "wait 1");
		for (int i = 0; i < 10 && Find("DialogManager(Clone)") != null; i++)
			Run(Find("DialogManager(Clone)/btn_back") != null ? "click DialogManager(Clone)/btn_back" : "click modal", "wait 0.7");
		// The ship's flight in.
		return Run("wait 0.6");
	}

	public static void Own(X.EquipItem item) {
		ItemShopState[] states = (ItemShopState[])typeof(InventoryItem).GetField("shopStates", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(InventoryItem.equipToInventoryItems[item]);
		states[0] |= ItemShopState.Purchased;
	}

	/// <summary>Holds the touch under a moving object (with absolute control) for some seconds.</summary>
	public Play Follow(string path, float seconds) {
		for (float t = 0; t < seconds && Find(path) != null; t += 0.2f)
			Run("move " + At(Find(path).transform.position).Split(' ')[0] + " 300", "wait 0.2");
		return this;
	}

	/// <summary>The pixel the main camera shows a world point at.</summary>
	public static string At(Vector3 world) {
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return ((int)p.x) + " " + ((int)p.y);
	}
}

/// <summary>The game's static fields as a new process has them, put back before each start.</summary>
static class Statics {
	static List<KeyValuePair<FieldInfo, object>> initial;

	public static void Restore() {
		if (initial == null) {
			initial = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type t in typeof(X).Assembly.GetTypes()) {
				if (t.IsGenericTypeDefinition) continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) initial.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
			}
		}
		foreach (KeyValuePair<FieldInfo, object> s in initial) s.Key.SetValue(null, Copy(s.Value));
	}

	static object Copy(object v) {
		if (v is Array) return ((Array)v).Length < 10000 ? ((Array)v).Clone() : v;
		if (v is IList || v is IDictionary) return Activator.CreateInstance(v.GetType(), v);
		return v;
	}
}
