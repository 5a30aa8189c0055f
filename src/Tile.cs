/// <summary>
/// One square of the building that FloorGenerator lays out.
/// </summary>
public class Tile : Entity
{
}
