/*
 * Spawns n firework explosions at uniform random points inside the box between bottomLeft and
 * topRight, all at the same scale; each explosion sets itself up and removes itself in Init.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class FireworksParty : BaseMonoBehaviour
{
	public void Spawn(Vector3 bottomLeft, Vector3 topRight, int n, float scale)
	{
		for (int i = 0; i < n; i++)
		{
			FireworksExplosion fireworksExplosion = Instantiate(explosionPrefab);
			fireworksExplosion.Init(new Vector3(RandomUtility.Range(bottomLeft.x, topRight.x), RandomUtility.Range(bottomLeft.y, topRight.y), RandomUtility.Range(bottomLeft.z, topRight.z)), scale);
		}
	}

	public FireworksExplosion explosionPrefab;
}
