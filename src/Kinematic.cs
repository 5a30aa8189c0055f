using UnityEngine;

/// <summary>
/// The physical body an entity moves by.
/// </summary>
public interface Kinematic
{
	Vector2 velocity { get; set; }
	float angularVelocity { get; set; }
	bool isKinematic { get; set; }
}
