/*
 * A breakable floor segment running from one point to another: Init sizes and rotates the object
 * to span the segment and subscribes to earthquakes, and the generation methods spawn furniture, a
 * person or an exit door at its center. It breaks with a 10% chance on each quake, or when the
 * main person drops below it on one specific segment; breaking happens once and only when canBreak
 * was set. DestroyEntity unsubscribes from the quake event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Floor : UpdatableEntity
{
	public void Init(Vector2 from, Vector2 to, bool canBreak, Floor prevFloor)
	{
		this.from = from;
		this.to = to;
		this.canBreak = canBreak;
		Vector2 loc = (from + to) * 0.5f;
		base.SetLoc(loc);
		// The x scale becomes the segment length and the rotation the segment angle; for from
		// (0,0) to (4,0) with height 0.2, the center (2,0) is lowered to (2,-0.1) with scale (4,
		// 0.2).
		Vector2 direction = to - from;
		float angle = Mathf.Atan2(direction.y, direction.x);
		base.transform.rotation = Quaternion.identity;
		base.transform.Rotate(Vector3.forward, angle * Mathf.Rad2Deg);
		base.transform.localScale = new Vector3(direction.magnitude, this.height);
		// The shift is in world y, so the top edge lies exactly on the from–to line only for flat
		// segments.
		base.SetLoc(base.GetLoc() - new Vector2(0f, this.height * 0.5f));
		this.game.earthquakeManager.OnQuake += this.OnQuake;
	}

	public override void DestroyEntity()
	{
		base.DestroyEntity();
		this.game.earthquakeManager.OnQuake -= this.OnQuake;
	}

	public void GenerateExitDoor()
	{
		ExitDoor entity = base.InstantiateEntity<ExitDoor>(this.doorPrefab);
		entity.SetLoc(this.GetCenter());
	}

	private Vector2 GetCenter()
	{
		return (this.from + this.to) * 0.5f;
	}

	public void GenerateNormalContent(bool allowFurniture)
	{
		bool spawnFurniture = this.game.rand.Roll(0.4f);
		// Sloped segments get no furniture.
		if (Mathf.Abs(this.to.y - this.from.y) > 0.1f)
		{
			spawnFurniture = false;
		}
		if (!allowFurniture)
		{
			spawnFurniture = false;
		}
		if (spawnFurniture)
		{
			// Later successful rolls override earlier ones, so the count comes from the last roll
			// that hit; at multiplier 1 the chances are 50% for 2, 10% for 3–4 and 2% for 5–7.
			int nPieces = 1;
			if (this.game.rand.Roll(0.5f * this.game.difficultyMultiplier))
			{
				nPieces = 2;
			}
			if (this.game.rand.Roll(0.1f * this.game.difficultyMultiplier))
			{
				nPieces = this.game.rand.GetInt(3, 4);
			}
			if (this.game.rand.Roll(0.02f * this.game.difficultyMultiplier))
			{
				nPieces = this.game.rand.GetInt(5, 7);
			}
			for (int i = 0; i < nPieces; i++)
			{
				Entity prefab = this.game.rand.PickWeighted(this.furniturePrefabs);
				float xOffset = 0f;
				// The first piece sits at the center; others go at a random x along the segment,
				// and each is raised by 0.5 per index.
				if (i > 0)
				{
					xOffset = this.game.rand.Range(this.from.x, this.to.x) - this.GetCenter().x;
				}
				this.SpawnEntity(prefab, xOffset, i * 0.5f);
			}
		}
		else
		{
			this.SpawnEntity(this.personPrefab, 0f, 0f);
		}
	}

	private void SpawnEntity(Entity prefab, float xOffset, float yOffset)
	{
		Entity entity = base.InstantiateEntity<Entity>(prefab);
		entity.SetLoc(this.GetCenter() + new Vector2(xOffset, yOffset));
	}

	public override void UpdateEntity(float dt)
	{
		Person mainPerson = this.game.world.level.GetMainPerson();
		if (mainPerson != null)
		{
			Vector2 loc = mainPerson.GetLoc();
			bool personBelow = loc.y < -0.1f;
			// Only a segment starting at y about 0 and ending at y about -2.2 qualifies, and it
			// breaks once the main person is below y -0.1 and left of its end point.
			bool isDropSegment = Mathf.Abs(this.from.y) < 0.1f && Mathf.Abs(this.to.y - -2.2f) < 0.1f;
			if (personBelow && isDropSegment && loc.x < this.to.x)
			{
				this.Break();
			}
		}
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawCube(this.from, Vector3.one * 0.1f);
		Gizmos.DrawCube(this.to, Vector3.one * 0.1f);
	}

	private void OnQuake()
	{
		if (this.game.rand.Roll(0.1f))
		{
			this.Break();
		}
	}

	public void Break()
	{
		// Repeat calls return at once, so the effects below play only once per floor.
		if (this.broken)
		{
			return;
		}
		if (!this.canBreak)
		{
			return;
		}
		this.broken = true;
		this.customTexture.texture = this.brokenTexture;
		this.customTexture.refresh();
		// Disabling the collider lets whatever stood on the floor fall through.
		this.collider.enabled = false;
		for (int i = 0; i < 20; i++)
		{
			// Twenty explosions at random points along the segment, each with a second argument
			// from 0.5 to 1.5.
			this.game.Explode(Vector2.Lerp(this.from, this.to, this.game.rand.Value), this.game.rand.Range(0.5f, 1.5f));
		}
		for (int j = 0; j < 20; j++)
		{
			BodyPart bodyPart = base.InstantiateEntity<BodyPart>(this.partPrefab);
			// Debris goes up 60% of the time and down otherwise.
			bodyPart.Init(Vector2.Lerp(this.from, this.to, this.game.rand.Value), (!this.game.rand.Roll(0.6f)) ? Vector3.down : Vector3.up);
		}
	}

	public Person personPrefab;

	public List<Furniture> furniturePrefabs;

	public ExitDoor doorPrefab;

	public float height;

	public Transform modelContainer;

	public BoxCollider2D collider;

	public float horizontalMargin;

	public Texture brokenTexture;

	public CustomTexture customTexture;

	public BodyPart partPrefab;

	private Vector2 from;

	private Vector2 to;

	private bool canBreak;

	private bool broken;
}
