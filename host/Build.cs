// The host's building blocks: objects, components, UI pieces, clips and sounds, as scenes and prefabs
// are made of them; nothing decorative (a sprite is a name).
using System;
using UnityEngine;

namespace Host {

public static class Build {
	public static GameObject Obj(string name, GameObject parent) { return Obj(name, parent, 0, 0, 0); }

	public static GameObject Obj(string name, GameObject parent, float x, float y, float z) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	public static T Add<T>(GameObject go, Action<T> init) where T : Component {
		T c = go.AddComponent<T>();
		init(c);
		return c;
	}

	public static BoxCollider Box(GameObject go, float w, float h) {
		return Add<BoxCollider>(go, b => b.size = new Vector3(w, h, 1));
	}

	public static tk2dTextMesh Text(GameObject parent, string name, float x, float y) {
		return Add<tk2dTextMesh>(Obj(name, parent, x, y, -1));
	}

	/// <summary>A sprite, drawn (in the real toolkit) by its MeshRenderer.</summary>
	public static tk2dSprite Sprite(GameObject parent, string name, string sprite, float x, float y) {
		GameObject go = Obj(name, parent, x, y, 0);
		Add<MeshRenderer>(go);
		return Add<tk2dSprite>(go, s => s.spriteName = sprite);
	}

	public static tk2dSlicedSprite Sliced(GameObject parent, string name, string sprite, float w, float h) {
		GameObject go = Obj(name, parent);
		Add<MeshRenderer>(go);
		return Add<tk2dSlicedSprite>(go, s => { s.spriteName = sprite; s.dimensions = new Vector2(w, h); });
	}

	/// <summary>A pressable item sending its click to target's method.</summary>
	public static tk2dUIItem Item(GameObject go, GameObject target, string method) {
		return Add<tk2dUIItem>(go, i => { i.sendMessageTarget = target; i.SendMessageOnClickMethodName = method; });
	}

	/// <summary>A button: an item with a collider and its ButtonGraphic/Text label.</summary>
	public static GameObject Button(string name, GameObject parent, GameObject target, string method, float x, float y) {
		GameObject b = Obj(name, parent, x, y, -2);
		Box(b, 200, 80);
		Item(b, target, method);
		GameObject graphic = Obj("ButtonGraphic", b);
		Add<tk2dSlicedSprite>(graphic, s => { s.spriteName = "button"; s.dimensions = new Vector2(200, 80); });
		Text(graphic, "Text", 0, 0);
		return b;
	}

	/// <summary>A toggle: an item with a collider whose click flips it and sends method to target.</summary>
	public static tk2dUIToggleButton Toggle(string name, GameObject parent, GameObject target, string method, float x, float y) {
		GameObject go = Obj(name, parent, x, y, -2);
		Box(go, 200, 80);
		tk2dUIItem item = Add<tk2dUIItem>(go);
		return Add<tk2dUIToggleButton>(go, t => { t.uiItem = item; t.sendMessageTarget = target; t.SendMessageOnToggleMethodName = method; });
	}

	/// <summary>A vertical scrollbar h high: its "Background" and the "ThumbStartPos/ThumbButton" it measures from.</summary>
	public static tk2dUIScrollbar Scrollbar(GameObject area, float x, float h) {
		GameObject scrollbar = Obj("scrollbar", area, x, 0, 0);
		Box(scrollbar, 20, h);
		Sliced(scrollbar, "Background", "scrollbar_bg", 20, h);
		Box(Obj("ThumbButton", Obj("ThumbStartPos", scrollbar, 0, h / 2 - 20, 0)), 20, 60);
		return Add<tk2dUIScrollbar>(scrollbar, s => s.scrollBarLength = h - 40);
	}

	/// <summary>A window's "ScrollableArea_Vertical": its "Content", "Masks/TopMask" and "Masks/BottomMask", "Background" and scrollbar.</summary>
	public static tk2dUIScrollableArea ScrollArea(GameObject window, float w, float h) {
		GameObject area = Obj("ScrollableArea_Vertical", window, 0, 0, -1);
		GameObject content = Obj("Content", area);
		GameObject masks = Obj("Masks", area);
		Obj("TopMask", masks, 0, h / 2, 0);
		Obj("BottomMask", masks, 0, -h / 2, 0);
		Sliced(area, "Background", "window_bg", w, h);
		tk2dUIScrollbar bar = Scrollbar(area, w / 2 + 5, h);
		return Add<tk2dUIScrollableArea>(area, s => { s.contentContainer = content; s.scrollBar = bar; });
	}

	/// <summary>A clip of that length with (time, function, argument) events; argument a string, a float or null.</summary>
	public static AnimationClip Clip(string name, float length, params object[] events) {
		AnimationClip clip = new AnimationClip { name = name, length = length };
		for (int i = 0; i < events.Length; i += 3) {
			AnimationEvent e = new AnimationEvent { time = Convert.ToSingle(events[i]), functionName = (string)events[i + 1] };
			if (events[i + 2] is string) e.stringParameter = (string)events[i + 2];
			else if (events[i + 2] != null) e.floatParameter = Convert.ToSingle(events[i + 2]);
			clip.AddEvent(e);
		}
		return clip;
	}

	/// <summary>An Animation holding the clips, the first its default.</summary>
	public static Animation Anim(GameObject go, params AnimationClip[] clips) {
		Animation a = Add<Animation>(go);
		foreach (AnimationClip c in clips) a.AddClip(c, c.name);
		a.clip = clips.Length > 0 ? clips[0] : null;
		a.playAutomatically = false;
		return a;
	}

	public static AudioClip Sound(string name, float length) { return new AudioClip { name = name, length = length }; }

	public static AudioSource Audio(GameObject go, AudioClip clip) { return Add<AudioSource>(go, a => a.clip = clip); }

	public static ParticleSystem Particles(GameObject parent, string name) { return Add<ParticleSystem>(Obj(name, parent)); }

	/// <summary>A prefab: built outside every scene, registered under its Resources path when it has one.</summary>
	public static GameObject Prefab(string path, Func<GameObject> build) {
		GameObject prefab = Engine.Asset(build);
		if (path != null) Engine.RegisterResource(path, prefab);
		return prefab;
	}
}
}
