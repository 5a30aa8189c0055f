/// <summary>
/// Adds no members; all of its behavior comes from DestroyOnFinished.
/// </summary>
public class FinishableParticleSystem : DestroyOnFinished
{
}
