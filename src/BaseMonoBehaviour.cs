using UnityEngine;

/// <summary>
/// Base of the game's scripts: the 2D location of the transform, and the entity behind a collider.
/// </summary>
public class BaseMonoBehaviour : MonoBehaviour
{
	public Vector3 position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	public Vector3 localScale
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	public Vector2 GetLoc()
	{
		return transform.position;
	}

	/// <summary>
	/// Moves in x and y; z, which sets the draw order, is kept.
	/// </summary>
	public void SetLoc(Vector2 loc)
	{
		transform.position = new Vector3(loc.x, loc.y, transform.position.z);
	}

	/// <summary>
	/// The T on the collider's object or on one of its parents, or null.
	/// </summary>
	public T GetEntity<T>(Collider2D collider) where T : Component
	{
		return collider.GetComponentInParent<T>();
	}
}
