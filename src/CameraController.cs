/*
 * Follows the main person with a speed that grows with distance. The camera stays pinned to y 0
 * and never moves left. After clamping, it adds a shake offset and an absolute rotation angle.
 */
using UnityEngine;

public class CameraController : UpdatableEntity {
  public Camera camera;
  public float minDistance;
  public float maxDistance;
  public float maxSpeed;
  public float acceleration;
  public Shaker shaker;
  public Transform shakeContainer;
  private Vector2 offset;
  private float angle;
  private float speed;
  private float lastX;


  public override void Create() {
    base.Create();
    // With dt 0 the camera does not move, so this only sets y to 0 and records the starting x as
    // lastX.
    UpdateCameraLoc(0, new Vector2(0, 0));
    Person person = game.world.level.GetMainPerson();
    shaker.setTarget(shakeContainer);
  }

  public override void UpdateEntity(float dt) {
    Person person = game.world.level.GetMainPerson();
    if (person != null) {
      UpdateCameraLoc(dt, person.GetLoc());
    }
  }

  private Vector2 UpdateCameraLoc(float dt, Vector2 targetLoc) {
    Vector2 camLoc = GetLoc();
    float distance = (targetLoc - camLoc).magnitude;
    bool far = distance > minDistance;
    if (far) {
      // With minDistance 1, maxDistance 5 and a distance of 3, percent is 0.5 and speed is half of
      // maxSpeed; distances beyond the maximum clamp to full speed.
      float percent = Mathf.InverseLerp(minDistance, maxDistance, distance);
      speed = Mathf.Lerp(0, maxSpeed, percent);
      camLoc = Vector2.MoveTowards(camLoc, targetLoc, speed * dt);
    } else {
      speed = 0;
    }
    camLoc.y = 0f;
    // This ratchet keeps the camera from ever scrolling back to the left.
    if (camLoc.x < lastX) {
      camLoc.x = lastX;
    }
    lastX = camLoc.x;
    // The offset is added after lastX is stored, so shaking does not count toward the ratchet.
    SetLoc(camLoc + offset);
    // Rotation is reset before applying the angle, so the angle is absolute rather than
    // accumulating each frame.
    transform.rotation = Quaternion.identity;
    transform.Rotate(Vector3.forward, angle);

    return camLoc;
  }

  public Vector2 GetBottomLeft() {
    // These methods convert the viewport corners into world space for spawning and placement.
    return camera.ViewportToWorldPoint(new Vector2(0f, 0f));
  }

  public Vector2 GetTopRight() {
    return camera.ViewportToWorldPoint(new Vector2(1f, 1f));
  }

  public void SetShakeOffset(Vector2 offset) {
    this.offset = offset;
  }

  public void SetAngle(float angle) {
    this.angle = angle;
  }

  public void Shake(float strength) {
  }
}
