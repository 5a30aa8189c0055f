/*
 * Declares entity updates taking dt, a death check, destruction, and GameObject access.
 */
using UnityEngine;

public interface Updatable {
	void UpdateEntity(float dt);
	bool IsDead();
	void DestroyEntity();
	
	GameObject gameObject{
		get;
	}
}
