/// <summary>
/// A room of the building that updates every frame, such as an elevator.
/// </summary>
public abstract class Room : UpdatableEntity
{
}
