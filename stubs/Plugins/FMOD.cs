// Stand-in for FMOD Studio's engine object: a one-shot event is logged with its position and volume.
using UnityEngine;

public class FMOD_StudioSystem {
	public static readonly FMOD_StudioSystem instance = new FMOD_StudioSystem();
	public void PlayOneShot(string path, Vector3 position, float volume) {
		Engine.Log("fmod: " + path + " at " + position + " volume " + volume.ToString("0.##"));
	}
}
