// The host's run: it sets the machine up as the player would find it (screen, data folder, language,
// random seed), registers the scenes and prefabs, loads "first_scene" and turns typed commands into
// frames and input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host {

public class Session {
	/// <summary>
	/// Each Engine.Step is given this fixed sixtieth of a second, not the real time that has
	/// passed.
	/// </summary>
	public const float FrameTime = 1f / 60f;

	public Session(string dataDir, int width, int height, int seed, string language) {
		// The reset comes before the screen, data folder, language, seed and layers are set.
		// LoadScene comes last, after Hangar and Level have registered, so the scene loads with
		// everything in place.
		Engine.Reset();
		Screen.width = width;
		Screen.height = height;
		Directory.CreateDirectory(dataDir);
		Application.persistentDataPath = dataDir;
		SystemLanguage lang;
		// The name is matched against SystemLanguage names, ignoring case. An unknown name becomes
		// SystemLanguage.Unknown rather than an error.
		Application.systemLanguage = Enum.TryParse(language, true, out lang) ? lang : SystemLanguage.Unknown;
		UnityEngine.Random.seed = seed;
		// Layer names are stored at the layer numbers that Hangar and Level define, so looking up
		// a layer by name finds them.
		LayerMask.layerNames[Hangar.PlayerLayer] = "Player";
		LayerMask.layerNames[Hangar.DoorLayer] = "HangarDoor";
		LayerMask.layerNames[Level.MovementLayer] = "MovementPlane";
		LayerMask.layerNames[Level.CorpseLayer] = "Corpse";
		LayerMask.layerNames[Hangar.ShopRotatingAreaLayer] = "ShopRotatingArea";
		Hangar.Register();
		Level.Register();
		Engine.LoadScene("first_scene");
	}

	public void Wait(float seconds) {
		// Seconds are rounded to whole frames. "wait 0.5" gives 30 steps, "wait 0.01" gives 0.6,
		// rounded to 1, and "wait 0.005" gives 0.3, rounded to 0, so nothing runs.
		for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++) Engine.Step(FrameTime);
	}

	/// <summary>Runs one command line; false for quit.</summary>
	public bool Run(string line) {
		// Everything from '#' on is a comment. A line that is blank after this is skipped and not
		// logged.
		int hash = line.IndexOf('#');
		if (hash >= 0) line = line.Substring(0, hash);
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		Engine.Log("> " + string.Join(" ", words));
		// The rest of the words are joined with single spaces, so a path keeps its spaces, though
		// runs of them collapse to one. It is null when the line has only the command.
		string arg = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
		switch (words[0]) {
			case "wait": Wait(Number(words[1])); break;
			// "key" steps one frame after the press. "touch" and "move" only set the pointer down
			// at x, y, and "release" lifts it where it last was.
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); Engine.Step(FrameTime); break;
			case "click": Click(arg); break;
			case "touch": Input.SetPointer(true, Number(words[1]), Number(words[2])); break;
			case "move": Input.SetPointer(true, Number(words[1]), Number(words[2])); break;
			case "release": Input.SetPointer(false, Input.mousePosition.x, Input.mousePosition.y); break;
			case "show": Show(arg); break;
			case "tree": Tree(arg); break;
			case "quit": return false;
			default: Engine.Log("unknown command: " + words[0]); break;
		}
		return true;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// The active object at a path: its first name anywhere, the rest children under it; "name[i]" is
	/// the i-th of those that share the name.
	/// </summary>
	public static GameObject Find(string path) {
		// For "/hud/button[1]" the slashes at the ends are trimmed, "hud" is looked up among all
		// objects, and "button[1]" among hud's direct children. The result is null as soon as any
		// part is not found.
		string[] parts = path.Trim('/').Split('/');
		GameObject at = Nth(Engine.AllObjects(), parts[0]);
		for (int p = 1; p < parts.Length && at != null; p++) at = Nth(at.transform.Cast<Transform>().Select(c => c.gameObject), parts[p]);
		return at;
	}

	static GameObject Nth(IEnumerable<GameObject> candidates, string part) {
		string name = part;
		int index = 0, bracket = part.IndexOf('[');
		// For "gun[2]" the name is "gun" and the index 2, which picks the third active match.
		// Inactive objects are left out before counting.
		if (bracket > 0) { name = part.Substring(0, bracket); index = int.Parse(part.Substring(bracket + 1).TrimEnd(']')); }
		return candidates.Where(g => g.activeInHierarchy && g.name == name).Skip(index).FirstOrDefault();
	}

	void Click(string path) {
		GameObject go = Find(path);
		tk2dUIItem item = go == null ? null : go.GetComponent<tk2dUIItem>();
		Collider collider = go == null ? null : go.GetComponent<Collider>();
		// An object with no collider can still be clicked, but a disabled collider blocks it, as
		// ChangeGraphicsToDIsabled does for locked rows.
		if (item == null || collider != null && !collider.enabled) { Engine.Log("nothing to click at " + path); return; }
		// Press and Release are each followed by a frame step, so a click takes two frames.
		item.Press();
		Engine.Step(FrameTime);
		item.Release();
		Engine.Step(FrameTime);
	}

	void Show(string path) {
		GameObject go = Find(path);
		if (go == null) { Engine.Log("show " + path + ": no active object"); return; }
		Engine.Log("show " + path + ": " + Describe(go));
	}

	/// <summary>
	/// Gives active state, world position, Euler angles and component type names, then adds fields
	/// only for the components present. Player health is searched in children as well; everything
	/// else is read from the object itself.
	/// </summary>
	public static string Describe(GameObject go) {
		Transform t = go.transform;
		List<string> parts = new List<string> {
			go.activeInHierarchy ? "active" : "inactive",
			"pos " + t.position, "rot " + t.eulerAngles,
			"[" + string.Join(", ", go.GetComponents<Component>().Select(c => c.GetType().Name)) + "]" };
		tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
		if (text != null) parts.Add("text \"" + text.text + "\"");
		tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
		if (sprite != null) parts.Add("sprite \"" + sprite.spriteName + "\" " + sprite.color);
		tk2dUIToggleButton toggle = go.GetComponent<tk2dUIToggleButton>();
		if (toggle != null) parts.Add(toggle.IsOn ? "on" : "off");
		Animation animation = go.GetComponent<Animation>();
		// Only the states that are playing are listed, each with its current time.
		if (animation != null) foreach (AnimationState state in animation) if (animation.IsPlaying(state.name)) parts.Add("playing " + state.name + " at " + state.time.ToString("0.00", CultureInfo.InvariantCulture));
		foreach (AudioSource audio in go.GetComponents<AudioSource>()) if (audio.clip != null) parts.Add(audio.clip.name + (audio.isPlaying ? " playing" : " stopped") + (audio.mute ? " (muted)" : ""));
		CommonScript common = go.GetComponent<CommonScript>();
		if (common != null) parts.Add("killed " + common.enemiesKilled + " of " + common.totalEnemies + ", structures " + common.structuresDestroyed + " of " + common.totalStructures
			+ ", credits collected " + common.coinsCollected + (common.paused ? ", paused" : "") + ", game time x" + common.gameTimeScale.ToString("0.##", CultureInfo.InvariantCulture));
		PlayerScript player = go.GetComponentInChildren<PlayerScript>();
		if (player != null) parts.Add("health " + Mathf.RoundToInt(player.health) + "/" + Mathf.RoundToInt(player.max_health) + ", shield " + Mathf.RoundToInt(player.shield) + "/" + Mathf.RoundToInt(player.max_shield));
		EnemyScript enemy = go.GetComponent<EnemyScript>();
		if (enemy != null) parts.Add("health " + enemy.getHealth());
		DestructablePart part = go.GetComponent<DestructablePart>();
		if (part != null) parts.Add("health " + Mathf.RoundToInt(part.health));
		Camera camera = go.GetComponent<Camera>();
		if (camera != null) parts.Add("fov " + camera.fieldOfView.ToString("0.0", CultureInfo.InvariantCulture));
		return string.Join(", ", parts);
	}

	void Tree(string path) {
		// With no path, every active root object is printed. With a path, only that object is
		// printed, and nothing is printed if it is not found.
		IEnumerable<GameObject> roots = path == null ? Engine.AllObjects().Where(g => g.transform.parent == null) : new[] { Find(path) };
		foreach (GameObject root in roots) if (root != null && root.activeInHierarchy) Print(root.transform, "");
	}

	static void Print(Transform t, string indent) {
		Engine.Log(indent + t.name);
		// Inactive children are skipped along with everything under them, and each level is
		// indented two more spaces.
		foreach (Transform child in t) if (child.gameObject.activeInHierarchy) Print(child, indent + "  ");
	}
}
}
