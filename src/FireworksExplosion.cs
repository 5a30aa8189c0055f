/*
 * One-shot spawner: Init creates a random burst prefab, gives all its particle systems one random
 * color, scales and places it, then destroys its own GameObject, so each instance serves a single
 * call.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class FireworksExplosion : BaseMonoBehaviour
{
	public void Init(Vector3 loc, float scale)
	{
		FireworksBoom boomPrefab = RandomUtility.Pick(boomPrefabs);
		FireworksBoom fireworksBoom = Instantiate(boomPrefab);
		Color color = RandomUtility.Pick(colors);
		for (int i = 0; i < fireworksBoom.systems.Count; i++)
		{
			fireworksBoom.systems[i].startColor = color;
		}
		fireworksBoom.localScale = new Vector3(scale, scale, scale);
		fireworksBoom.transform.position = loc;
		Destroy(gameObject);
	}

	public Color[] colors;

	public FireworksBoom[] boomPrefabs;
}
