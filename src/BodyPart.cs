/*
 * A flung body fragment that can be picked by weight through getWeight. Init places it and gives
 * it a randomized direction, speed and scale. After its first collision it stops bleeding once
 * nearly still, then shrinks to nothing and dies.
 */
using UnityEngine;

public class BodyPart : UpdatableEntity, RandomUtility.Weighted {
  public float angleDeviance;
  public float minSpeed, maxSpeed;
  public ParticleSystem bloodSystem;
  public Transform scaleContainer;
  public float weight;
  public float minScale;
  public float maxScale;
  public bool superScale;
  public bool destroyOnCollision;
  private bool hitGround = false;
  private ValueInterpolator scaleInterpolator;

  public void Init(Vector2 loc, Vector2 dir) {
    SetLoc(loc);
    float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
    // The launch angle is jittered by up to angleDeviance degrees either way.
    angle += game.rand.Range(-angleDeviance, angleDeviance);
    dir = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
    float speed = game.rand.Range(minSpeed, maxSpeed);
    // There is a 30% chance of triple speed, so some parts fly much farther.
    if (game.rand.Roll(0.3f)) {
      speed *= 3;
    }
    body.velocity = speed * dir;

    float scale = game.rand.Range(minScale, maxScale);
    // Parts with superScale have a 20% chance of doubling in size.
    if (superScale && game.rand.Roll(0.2f)) {
      scale *= 2f;
    }
    scaleContainer.localScale = new Vector3(scale, scale, scale);

    // The interpolator holds the scale for 20 seconds and then shrinks it to zero over 1 second,
    // but it only advances once hitGround is set.
    scaleInterpolator = new ValueInterpolator(scale);
    scaleInterpolator.addTarget(scale, 20f);
    scaleInterpolator.addTarget(0f, 1.0f);
  }

  public void OnCollisionEnter2D(Collision2D collision) {
    hitGround = true;
    if (destroyOnCollision) {
      SetDead();
    }
  }

  public override void UpdateEntity(float dt) {
    if (hitGround) {
      // Blood stops once speed drops below 0.1 after landing.
      if (body.velocity.magnitude < 0.1f) {
        bloodSystem.Stop();
      }
    }
    if (hitGround) {
      float s = scaleInterpolator.update(dt);
      scaleContainer.localScale = new Vector3(s, s, 1);
      if (scaleInterpolator.isFinished()) {
        SetDead();
      }
    }
  }

  public float getWeight() {
    return weight;
  }

}
