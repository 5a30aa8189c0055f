/*
 * Forwards the Kinematic velocity, spin and kinematic flag to the object's Rigidbody2D, which is
 * looked up on first use and kept.
 */
using UnityEngine;

/// <summary>
/// Kinematic over the object's Rigidbody2D.
/// </summary>
public class Rigidbody2DKinematic : MonoBehaviour, Kinematic
{
	Rigidbody2D rigidbody;

	Rigidbody2D Body
	{
		get
		{
			// The lookup runs again while no body is found or after the kept one is destroyed.
			if (rigidbody == null)
			{
				rigidbody = GetComponent<Rigidbody2D>();
			}
			return rigidbody;
		}
	}

	public Vector2 velocity
	{
		get { return Body.velocity; }
		set { Body.velocity = value; }
	}

	public float angularVelocity
	{
		get { return Body.angularVelocity; }
		set { Body.angularVelocity = value; }
	}

	public bool isKinematic
	{
		get { return Body.isKinematic; }
		set { Body.isKinematic = value; }
	}
}
