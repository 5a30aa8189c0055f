using UnityEngine;

/// <summary>
/// Sent with "OnDamage" to what a hit damages.
/// </summary>
public class Damage
{
	public Vector2 hitNormal;
}
