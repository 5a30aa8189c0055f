/// <summary>
/// A pair of ints, such as a direction of -1, 0 or 1 on each axis.
/// </summary>
public struct Vector2i
{
	public int x;
	public int y;

	public Vector2i(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
