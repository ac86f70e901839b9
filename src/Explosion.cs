/*
 * Explosion contract: set a Vector3 size and read it back.
 */
using UnityEngine;


public interface Explosion
{
	void setSize(Vector3 size);
	Vector3 getSize();
}
