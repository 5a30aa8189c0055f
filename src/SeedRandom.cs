using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random numbers from a seed, so that the same seed gives the same picks.
/// </summary>
public class SeedRandom
{
	System.Random random;

	public SeedRandom() : this(System.Environment.TickCount)
	{
	}

	public SeedRandom(int seed)
	{
		random = new System.Random(seed);
	}

	/// <summary>
	/// From 0 to 1.
	/// </summary>
	public float Value
	{
		get { return (float)random.NextDouble(); }
	}

	public float Range(float min, float max)
	{
		return min + (max - min) * Value;
	}

	/// <summary>
	/// Both ends are included: Range(2, 3) gives 2 or 3.
	/// </summary>
	public int Range(int min, int max)
	{
		return random.Next(min, max + 1);
	}

	public int GetInt(int min, int max)
	{
		return Range(min, max);
	}

	public bool Roll(float chance)
	{
		return Value < chance;
	}

	public int GetSign()
	{
		return Roll(.5f) ? 1 : -1;
	}

	public T Pick<T>(IList<T> items)
	{
		return items[random.Next(items.Count)];
	}

	/// <summary>
	/// Each item's chance is its weight over the sum of the weights.
	/// </summary>
	public T PickWeighted<T>(List<T> items) where T : RandomUtility.Weighted
	{
		float total = 0f;
		for (int i = 0; i < items.Count; i++)
		{
			total += items[i].getWeight();
		}
		float r = Range(0f, total);
		for (int i = 0; i < items.Count - 1; i++)
		{
			r -= items[i].getWeight();
			if (r < 0f)
			{
				return items[i];
			}
		}
		return items[items.Count - 1];
	}

	public Vector2 onUnitCircle
	{
		get
		{
			float angle = Range(0f, 2f * Mathf.PI);
			return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
		}
	}

	public Vector2 insideUnitCircle
	{
		get { return onUnitCircle * Mathf.Sqrt(Value); }
	}

	/// <summary>
	/// A bell-shaped value from mean - spread to mean + spread, most likely near mean.
	/// </summary>
	public float GetQuadRand(float mean, float spread)
	{
		return mean + spread * (Value - Value);
	}
}
