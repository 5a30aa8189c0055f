using UnityEngine;

/// <summary>
/// Owns the level.
/// </summary>
public class World : Entity
{
	public Level levelPrefab;

	[HideInInspector] public Level level;

	public void CreateWorld()
	{
		level = InstantiateEntity(levelPrefab);
		level.PopulateLevel();
	}
}
