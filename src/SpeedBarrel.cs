/// <summary>
/// A barrel that makes each person of the line walk at double speed for its duration.
/// </summary>
public class SpeedBarrel : Barrel
{
	public override void AddEffect(Person person)
	{
		person.SpeedUp(duration);
	}
}
