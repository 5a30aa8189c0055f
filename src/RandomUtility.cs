using UnityEngine;

public static class RandomUtility
{
	/// <summary>
	/// Something picked by weight, such as by SeedRandom.PickWeighted.
	/// </summary>
	public interface Weighted
	{
		float getWeight();
	}

	public static float Range(float min, float max)
	{
		return Random.Range(min, max);
	}

	public static T Pick<T>(T[] items)
	{
		return items[Random.Range(0, items.Length)];
	}
}
