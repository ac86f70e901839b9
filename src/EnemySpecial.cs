/*
 * Enemy extras: an action chosen by GestureOption and an IEnumerator-returning destroy for an
 * object.
 */
using System.Collections;
using UnityEngine;

public interface EnemySpecial
{
	void specialAction(GestureOption type);
	IEnumerator Destroy(GameObject obj);
}
