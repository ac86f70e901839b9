/*
 * Damage contract: hit takes damage of type T, while collision damage is float.
 */
using UnityEngine;

public interface IDamageable<T>
{
	void hit(T hitDamage);
	void stopCollide();
	Vector2 getScreenPos();
	bool isActive();
	float getCollisionDamage();
}
