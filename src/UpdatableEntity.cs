using UnityEngine;

/// <summary>
/// Entity that the game ticks every frame. SetDead only marks it; Game.Update removes it and
/// destroys it a frame later.
/// </summary>
public abstract class UpdatableEntity : Entity, Updatable
{
	bool dead;

	public override void Create()
	{
		base.Create();
		dead = false;
		game.AddUpdatable(this);
	}

	public abstract void UpdateEntity(float dt);

	public override void SetDead()
	{
		dead = true;
	}

	public bool IsDead()
	{
		return dead;
	}
}
