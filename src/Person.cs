using System.Collections.Generic;
using InControl;
using UnityEngine;

/// <summary>
/// The main person walks by the arrow keys or the person's device and activates what is near.
/// Others join the conga line when the main person comes near and follow the one ahead of them.
/// </summary>
public class Person : MovableEntity
{
	public float walkSpeed;
	public float joinDistance;
	public float followDistance;
	public float activateDistance;
	public List<BodyPart> bodyPartPrefabs;

	bool escaping;
	Vector2 escapeLoc;
	float speedTimeLeft;

	PersonManager Manager
	{
		get { return game.world.level.personManager; }
	}

	public override void Create()
	{
		base.Create();
		Manager.RegisterPerson(this);
	}

	public override void UpdateEntity(float dt)
	{
		base.UpdateEntity(dt);
		if (IsDead())
		{
			return;
		}
		speedTimeLeft -= dt;
		if (escaping)
		{
			WalkTo(escapeLoc.x, 0f, dt);
			// It scores once it stands at the exit.
			if (Mathf.Abs(escapeLoc.x - GetLoc().x) < .05f)
			{
				game.ModifyCongaScore(escapeLoc, 1);
				SetDead();
			}
			return;
		}
		Person mainPerson = Manager.GetMainPerson();
		if (mainPerson == this)
		{
			UpdateMainPerson();
		}
		else if (Manager.IsInConga(this))
		{
			WalkTo(Manager.GetPersonAhead(this).GetLoc().x, followDistance, dt);
		}
		else if (mainPerson != null && (mainPerson.GetLoc() - GetLoc()).magnitude < joinDistance)
		{
			Manager.JoinConga(this);
			game.ModifyCongaScore(GetLoc(), 1);
		}
	}

	void UpdateMainPerson()
	{
		InputDevice device = null;
		if (InputManager.Devices.Count > ControllerData.personDevice)
		{
			device = InputManager.Devices[ControllerData.personDevice];
		}
		float direction = 0f;
		if (Input.GetKey(KeyCode.LeftArrow))
		{
			direction -= 1f;
		}
		if (Input.GetKey(KeyCode.RightArrow))
		{
			direction += 1f;
		}
		if (direction == 0f && device != null)
		{
			direction = device.Direction.Value.x;
		}
		body.velocity = new Vector2(direction * GetWalkSpeed(), body.velocity.y);
		if (Input.GetKeyDown(KeyCode.Space) || (device != null && device.Action1.WasPressed))
		{
			Activate();
		}
	}

	/// <summary>
	/// Walks in x until it is distance away from x, at up to twice its walk speed so that it can
	/// catch up.
	/// </summary>
	void WalkTo(float x, float distance, float dt)
	{
		float delta = x - GetLoc().x;
		float speed = Mathf.Min(2f * GetWalkSpeed(), Mathf.Max(0f, Mathf.Abs(delta) - distance) / Mathf.Max(dt, .001f));
		body.velocity = new Vector2(Mathf.Sign(delta) * speed, body.velocity.y);
	}

	float GetWalkSpeed()
	{
		return speedTimeLeft > 0f ? walkSpeed * 2f : walkSpeed;
	}

	/// <summary>
	/// Activates the nearest activatable within reach.
	/// </summary>
	void Activate()
	{
		Activatable nearest = null;
		float nearestDistance = activateDistance;
		foreach (UpdatableEntity entity in game.GetEntities<UpdatableEntity>())
		{
			Activatable activatable = entity as Activatable;
			if (activatable == null)
			{
				continue;
			}
			float distance = (activatable.GetLoc() - GetLoc()).magnitude;
			if (distance < nearestDistance)
			{
				nearest = activatable;
				nearestDistance = distance;
			}
		}
		if (nearest != null)
		{
			nearest.OnActivate(this);
		}
	}

	/// <summary>
	/// Leaves the line and walks to loc, where it scores and is gone.
	/// </summary>
	public void Escape(Vector2 loc)
	{
		Manager.RemovePerson(this);
		escaping = true;
		escapeLoc = loc;
	}

	/// <summary>
	/// Walks at double speed for duration seconds.
	/// </summary>
	public void SpeedUp(float duration)
	{
		speedTimeLeft = Mathf.Max(speedTimeLeft, duration);
	}

	public override void OnCrushed(bool horizontally)
	{
		Die(Vector2.up);
	}

	public void OnDamage(Damage damage)
	{
		Die(damage.hitNormal);
	}

	/// <summary>
	/// A few body parts fly off along the normal; losing one of the line costs a point.
	/// </summary>
	void Die(Vector2 normal)
	{
		if (IsDead())
		{
			return;
		}
		int parts = game.rand.GetInt(3, 5);
		for (int i = 0; i < parts; i++)
		{
			BodyPart part = InstantiateEntity(game.rand.PickWeighted(bodyPartPrefabs));
			part.Init(GetLoc(), normal);
		}
		if (Manager.IsInConga(this))
		{
			game.ModifyCongaScore(GetLoc(), -1);
		}
		Manager.RemovePerson(this);
		SetDead();
	}
}
