/*
 * Physics-driven furniture that can jitter in place, plays an occasional impact sound, and damages
 * an entity it hits while moving fast. It also serves as a weighted spawn option through
 * spawnChance.
 */
using UnityEngine;

public class Furniture : MovableEntity, RandomUtility.Weighted
{
	public virtual void SetShaking(bool shaking)
	{
		this.shaking = shaking;
	}

	public override void UpdateEntity(float dt)
	{
		base.UpdateEntity(dt);
		if (this.shaking)
		{
			// While shaking, the visual child gets a new random offset within shakePower each
			// frame; the body itself is not moved by this.
			this.shakeContainer.localPosition = this.game.rand.insideUnitCircle * this.shakePower;
			return;
		}
		this.shakeContainer.localPosition = Vector3.zero;
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireCube(base.transform.position + new Vector3(0f, 0.25f, 0f), new Vector3(this.width, 0.5f, 0f));
	}

	public void FixedUpdate()
	{
		// Velocity is saved each physics step so the collision handler can judge speed from the
		// last step rather than after the impact.
		this.lastVelocity = this.body.velocity;
	}

	public virtual void OnCollisionEnter2D(Collision2D collision)
	{       
		// Any collision has a 7% chance of a random sound, before the speed check.
		if (this.game.rand.Roll(0.07f))
		{
		    string soundDone = game.rand.Pick(new string[] { "Furniture1", "Furniture2", "Furniture3", "Furniture4", "Furniture5", "MetalSqueek", "MetalSqueek2", "HollowMetal", "CupSmash", "CupSmash2", "CupSmashCombined", "Falling Item" });
		    SoundManager.PlaySFX(soundDone);
		}
		// Below speed 2, or while shaking, a hit does no damage.
		if (this.lastVelocity.magnitude < 2f)
		{
			return;
		}
		if (this.shaking)
		{
			return;
		}
		Entity entity = base.GetEntity<Entity>(collision.collider);
		if (entity == null)
		{
			return;
		}
		// OnDamage is sent to the hit object's components with an upward hit normal; objects
		// without a handler are ignored.
		entity.gameObject.SendMessage("OnDamage", new Damage
		{
			hitNormal = Vector3.up
		}, SendMessageOptions.DontRequireReceiver);
	}

	public float getWeight()
	{
		return this.spawnChance;
	}

	public Transform shakeContainer;

	public float width;

	public float shakePower;

	public float spawnChance = 1f;

	private bool shaking;

	private Vector2 lastVelocity;
}
