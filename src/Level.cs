/*
 * Owns the person manager and spawns the level generator; its own per-frame update does nothing.
 */
using UnityEngine;

public class Level : UpdatableEntity
{
    public Person personPrefab;
    public PersonManager personManagerPrefab;
    public FloorGenerator floorGeneratorPrefab;
    public LevelGenerator levelGeneratorPrefab;
    public float wallWidth;
    public float doorHeight;

    [HideInInspector] public FloorGenerator floorGenerator;
    public PersonManager personManager;

    public void PopulateLevel()
    {
        // The person manager is created before the level generator, and DebugLinkPersons runs only
        // after both exist.
        personManager = InstantiateEntity(personManagerPrefab);

        LevelGenerator levelGenerator = InstantiateEntity(levelGeneratorPrefab);

        personManager.DebugLinkPersons();
    }

    public Person GetMainPerson()
    {
        return personManager.GetMainPerson();
    }

    public void SetMainPerson(Person person)
    {
        personManager.SetMainPerson(person);
    }

    public override void UpdateEntity(float dt)
    {
    }
}
