/*
 * Abstract furniture that hits back at a Person on contact. It has the person manager trigger its
 * effect, marks itself dead and sets off eight explosions. Subclasses decide what AddEffect does.
 */
using UnityEngine;

public abstract class Barrel : Furniture {
  public float duration;
  private bool active;

  public override void OnCollisionEnter2D(Collision2D collision) {
    base.OnCollisionEnter2D(collision);
    Person person = GetEntity<Person>(collision.collider);
    if (person != null) {
      game.world.level.personManager.TriggerEffect(this);
      SetDead();

      for (int i = 0; i < 8; ++i) {
        // Each explosion lands at a random x within half the barrel's width on either side, and
        // from 0 to 0.6 above its location.
        game.Explode(GetLoc() + new Vector2(game.rand.Range(-width * 0.5f, width * 0.5f), game.rand.Range(0f, 0.6f)), 0.6f);

      }
    }
  }

  public override void UpdateEntity(float dt) {
    base.UpdateEntity(dt);
  }

  public abstract void AddEffect(Person person);
}
