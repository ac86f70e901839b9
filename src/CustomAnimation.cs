/*
 * Moves GameObjects one after another toward target local positions. addPhase queues an object
 * with its target, and start runs the first phase. Each phase is a coroutine on the given
 * MonoBehaviour that eases the object for a fixed duration and then starts the next phase. Both
 * stacks are popped together, so the last phase added runs first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CustomAnimation
{
	private int currentPhase;
	private int phases;
	private float duration;
	private GameObject lastObj;
	private MonoBehaviour runtime;

	private Stack targetsForPhases = new Stack();
	private Stack vectorsForPhases = new Stack();

	private Vector3 lastVec = Vector3.zero;

	private int phaseCounter = 0;

	public CustomAnimation (float _duration, MonoBehaviour _runtime)
	{
		duration = _duration;
		runtime = _runtime;
	}

	public void addPhase(GameObject obj, Vector3 targetPos) {


		targetsForPhases.Push(obj);
		vectorsForPhases.Push(targetPos);
		phaseCounter ++;
	}

	public void start() {
		nextPhase();
	}

	private void nextPhase() {

		if (targetsForPhases.Count == 0) {
			return;
		}

		lastObj = targetsForPhases.Pop() as GameObject;
		lastVec = (Vector3)vectorsForPhases.Pop();

		if (lastObj != null) {
			runtime.StartCoroutine(doLoop());
		}

	}

	IEnumerator doLoop() {

		float t = 0;

		while(t < duration) {
			// Each frame covers a share of the remaining gap set by deltaTime*5, so the object can
			// end short of the target when the duration runs out.
			lastObj.transform.localPosition = Vector3.Lerp(lastObj.transform.localPosition, lastVec, Time.deltaTime*5);
			yield return null;

			t += Time.deltaTime;
		}


		nextPhase();
	}
}
