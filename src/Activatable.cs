/*
 * Declares something a Person can activate, along with its 2D location.
 */
using UnityEngine;

public interface Activatable {
	Vector2 GetLoc();
	void OnActivate(Person activator);
}
