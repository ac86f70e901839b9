// Stand-in for the engine's audio: sources and clips as state; each play is logged.
namespace UnityEngine {

public class AudioClip : Object {
	public float length;
}

/// <summary>Plays a clip until its length has passed (in unscaled time), or forever when looping.</summary>
public class AudioSource : Behaviour {
	public AudioClip clip;
	public float volume = 1, pitch = 1;
	public bool mute, loop;
	float startedAt = float.MinValue, pausedAt = -1;

	public float time {
		get { return !isPlaying && pausedAt < 0 ? 0 : (pausedAt >= 0 ? pausedAt : Time.realtimeSinceStartup - startedAt); }
		set { startedAt = Time.realtimeSinceStartup - value; }
	}
	public bool isPlaying {
		get { return clip != null && pausedAt < 0 && startedAt > float.MinValue && (loop || Time.realtimeSinceStartup - startedAt < clip.length / Mathf.Max(pitch, 0.01f)); }
	}
	public void Play() {
		if (clip == null) return;
		startedAt = Time.realtimeSinceStartup - (pausedAt >= 0 ? pausedAt : 0);
		pausedAt = -1;
		Engine.Log("audio: " + name + " plays " + clip.name + (mute ? " (muted)" : ""));
	}
	public void Pause() { if (isPlaying) pausedAt = time; }
	public void Stop() { startedAt = float.MinValue; pausedAt = -1; }
	public void PlayOneShot(AudioClip c, float volumeScale) {
		if (c != null) Engine.Log("audio: " + name + " plays one shot " + c.name + (mute ? " (muted)" : ""));
	}
}
}
