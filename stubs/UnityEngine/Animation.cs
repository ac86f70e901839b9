// Stand-in for the engine's legacy Animation and for Animator: no curves, only clips with a length and
// events, run forward or backward in scaled time, firing their events by SendMessage and stopping at their end.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

public class AnimationEvent {
	public float time;
	public string functionName;
	public float floatParameter;
	public string stringParameter;
	internal object Argument { get { return stringParameter != null ? (object)stringParameter : floatParameter; } }
}

public class AnimationClip : Object {
	public float length;
	public WrapMode wrapMode;
	internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
	public void AddEvent(AnimationEvent e) { events.Add(e); }
}

public class AnimationState {
	public AnimationClip clip { get; internal set; }
	public string name { get { return clip.name; } }
	public float length { get { return clip.length; } }
	public float speed = 1;
	public float time;
	public WrapMode wrapMode;
	internal bool playing, fromStart;
}

public class Animation : Behaviour, IEnumerable {
	internal readonly List<AnimationState> states = new List<AnimationState>();
	public AnimationClip clip;
	public bool playAutomatically = true;

	public void AddClip(AnimationClip c, string name) {
		c.name = name;
		states.RemoveAll(s => s.name == name);
		states.Add(new AnimationState { clip = c, wrapMode = c.wrapMode });
	}
	public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
	public int GetClipCount() { return states.Count; }
	public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

	public bool Play() { return clip != null && Play(clip.name); }
	/// <summary>Plays the clip from where its time stands, stopping the others.</summary>
	public bool Play(string name) {
		AnimationState state = this[name];
		if (state == null || !gameObject.activeInHierarchy) return false;
		foreach (AnimationState s in states) if (s != state) s.playing = false;
		state.playing = true;
		state.fromStart = true;
		return true;
	}
	public void Stop(string name) {
		AnimationState s = this[name];
		if (s != null && s.playing) { s.playing = false; s.time = 0; }
	}
	public bool isPlaying { get { return states.Exists(s => s.playing); } }
	public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }

	internal void Advance(float dt) {
		if (!enabled) return;
		foreach (AnimationState s in states.ToArray()) {
			if (!s.playing) continue;
			float from = s.time, to = from + dt * s.speed, len = s.length;
			bool forward = s.speed >= 0;
			bool ended = forward ? to >= len : to <= 0;
			if (s.wrapMode != WrapMode.Loop) to = Mathf.Clamp(to, 0, len);
			foreach (AnimationEvent e in s.clip.events.ToArray()) {
				bool inRange = forward ? (e.time > from || s.fromStart && e.time == from) && e.time <= to
				                       : (e.time < from || s.fromStart && e.time == from) && e.time >= to;
				if (inRange && s.playing && !IsDestroyed) gameObject.SendMessage(e.functionName, e.Argument);
			}
			s.fromStart = false;
			if (!s.playing || s.time != from) continue;
			if (!ended) s.time = to;
			else if (s.wrapMode == WrapMode.Loop) { s.time = forward ? to - len : to + len; s.fromStart = true; }
			else if (s.wrapMode == WrapMode.ClampForever) s.time = forward ? len : 0;
			else { s.playing = false; s.time = 0; }
		}
	}
}

public struct AnimatorStateInfo {
	public float normalizedTime { get; internal set; }
}

/// <summary>One state of a given length, started when its object is enabled.</summary>
public class Animator : Behaviour {
	public float stateLength = 1;
	float time;
	/// <summary>
	/// The layer argument is ignored in this stub, which keeps one state and always reports it,
	/// unlike Unity, which reports the state playing on the given layer.
	/// </summary>
	public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { normalizedTime = time / stateLength }; }
	void OnEnable() { time = 0; }
	internal void Advance(float dt) { if (enabled) time += dt; }
}
}
