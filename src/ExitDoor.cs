/*
 * Door that a Person can activate to escape at the door's position; it does nothing per frame.
 */
using UnityEngine;

public class ExitDoor : UpdatableEntity, Activatable
{
	public override void Create()
	{
		base.Create();
		this.icon.Init(this.game);
	}

	public void OnActivate(Person activator)
	{
		activator.Escape(this.GetLoc());
	}

	public override void UpdateEntity(float dt)
	{
	}

	/// <summary>
	/// The Activatable interface's GetLoc forwards to the entity position.
	/// </summary>
	Vector2 Activatable.GetLoc()
	{
		return this.GetLoc();
	}

	public ActivateIcon icon;
}
