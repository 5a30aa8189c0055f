/*
 * Holds the particle systems of one firework burst so a spawner can recolor them together.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireworksBoom : BaseMonoBehaviour
{
	public List<ParticleSystem> systems;
}
