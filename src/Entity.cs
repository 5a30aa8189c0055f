/*
 * Base for game objects that belong to a Game: it holds the game and an optional kinematic body
 * wrapper, and forwards spawning and registration to the game. game must be set before world or
 * the spawning helpers are used.
 */
using System;
using UnityEngine;

public class Entity : AutoCachedObject
{
	public Game game { get; set; }

	public Kinematic body { get; set; }

	public World world
	{
		get
		{
			return this.game.GetWorld();
		}
	}

	public virtual void Create()
	{
		// body is created only when a Rigidbody2D is present; otherwise it stays null for any code
		// that reads it.
		Rigidbody2D component = base.GetComponent<Rigidbody2D>();
		if (component != null)
		{
			this.body = this.gameObject.AddMissingComponent<Rigidbody2DKinematic>();
		}
	}

	public virtual void SetDead()
	{
		// By default dying destroys the object; subclasses can override either step.
		this.DestroyEntity();
	}

	public virtual void DestroyEntity()
	{
		UnityEngine.Object.Destroy(this.gameObject);
	}

	public T InstantiateEntity<T>(T original) where T : Entity
	{
		return this.game.InstantiateEntity<T>(original);
	}

	public T InstantiateEntityCached<T>(T original) where T : Entity
	{
		return this.game.InstantiateEntityCached<T>(original);
	}

	public void RegisterEntity(Entity entity)
	{
		this.game.RegisterEntity(entity);
	}
}
