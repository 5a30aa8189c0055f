using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An object that can be handed back with Release and reused by the next InstantiateCached of the
/// same original.
/// </summary>
public class AutoCachedObject : BaseMonoBehaviour
{
	static Dictionary<Object, Stack<AutoCachedObject>> pool = new Dictionary<Object, Stack<AutoCachedObject>>();

	Object original;

	public static T InstantiateCached<T>(T original) where T : AutoCachedObject
	{
		Stack<AutoCachedObject> released;
		if (pool.TryGetValue(original, out released))
		{
			while (released.Count > 0)
			{
				AutoCachedObject reused = released.Pop();
				// Released objects destroyed since, by a scene load for instance, are skipped.
				if (reused != null)
				{
					reused.gameObject.SetActive(true);
					return (T)reused;
				}
			}
		}
		T instance = Instantiate(original);
		instance.original = original;
		return instance;
	}

	public void Release()
	{
		gameObject.SetActive(false);
		if (original == null)
		{
			return;
		}
		if (!pool.ContainsKey(original))
		{
			pool[original] = new Stack<AutoCachedObject>();
		}
		pool[original].Push(this);
	}
}
