using UnityEngine;

public static class GameObjectExtensions
{
	/// <summary>
	/// The object's T, added first when it has none.
	/// </summary>
	public static T AddMissingComponent<T>(this GameObject gameObject) where T : Component
	{
		T component = gameObject.GetComponent<T>();
		return component != null ? component : gameObject.AddComponent<T>();
	}
}
