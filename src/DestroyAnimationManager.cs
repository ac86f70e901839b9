/*
 * Collects the direct children once in Awake. Each time the object is enabled, it plays one
 * randomly chosen clip on every child's Animation component.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestroyAnimationManager : MonoBehaviour {
	List<GameObject> children;

	void Awake () {
		children = new List<GameObject>();  
		children.Clear();
		foreach (Transform child in gameObject.transform) {
			children.Add(child.gameObject);
		}
	}
	
	void OnEnable() {
		if(children.Count > 0) {
			for (var i = 0; i < children.Count; i++) {
				// The integer Random.Range excludes its maximum, so rnd always indexes an existing
				// clip.
				int rnd = Random.Range(0, children[i].animation.GetClipCount());

				children[i].animation.Play(GetClipByIndex(rnd, children[i]).name);
			}
		}
	}

	AnimationClip GetClipByIndex(int index, GameObject obj)
	{
		int i = 0;
		
		foreach (AnimationState state in obj.animation)
		{
			if (i == index)
				return state.clip;
			
			i++;
		}
		
		return null;
	}
	
	void Update () {
	
	}
}
