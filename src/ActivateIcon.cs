/*
 * Shows or hides an icon by scaling its container, depending on whether the main person is close
 * to this object. Each Update measures the horizontal and vertical distance to the person and
 * calls Activate or Deactivate. Those two methods change state only when it actually flips, and
 * each starts a fresh 0.2 second interpolator toward scale 1 or 0. Update then applies the
 * interpolated scale to the container. Init must run before the first Update, because Update reads
 * game.
 */
using UnityEngine;

public class ActivateIcon : BaseMonoBehaviour {
  public Transform iconContainer;
  public float threshold;
  public CustomTexture texture;
  private ValueInterpolator scaleInterpolator;
  private bool active;
  private Game game;
  private bool enabled = true;

  public void Init(Game game) {
    this.game = game;
    // The icon starts at zero scale, so it stays hidden until the first activation.
    iconContainer.localScale = new Vector3(0, 0, 1);
  }

  public void SetEnabled(bool enabled) {
    this.enabled = enabled;
  }

  public void Update() {
    Person person = game.world.level.GetMainPerson();
    if (person == null) {
      return;
    }
    Vector2 personLoc = person.GetLoc();
    Vector2 mineLoc = GetLoc();

    float xDist = Mathf.Abs(personLoc.x - mineLoc.x);
    float yDist = Mathf.Abs(personLoc.y - mineLoc.y);

    const float MAX_Y_DISTANCE = 2f;
    // With threshold 1.5, a person 1 unit away horizontally and 0.5 vertically activates the icon;
    // a vertical gap of 2 or more deactivates it regardless of x.
    if (xDist < threshold && yDist < MAX_Y_DISTANCE && enabled) {
      Activate();
    } else {
      Deactivate();
    }

    if (scaleInterpolator != null) {
      float s = scaleInterpolator.update(Time.deltaTime);
      iconContainer.localScale = new Vector3(s, s, 1);
    }
  }

  private void Activate() {
    // This guard stops the animation from restarting every frame while the person stays in range.
    if (active) {
      return;
    }
    // Starting from the current scale lets a reversal midway through an animation continue from
    // where the icon is.
    scaleInterpolator =
        new ValueInterpolator(iconContainer.localScale.x, false);
    const float TIME = 0.2f;
    scaleInterpolator.addTarget(1f, TIME, iTween.EaseType.easeOutBack);
    active = true;
  }

  private void Deactivate() {
    if (!active) {
      return;
    }
    scaleInterpolator =
        new ValueInterpolator(iconContainer.localScale.x, false);
    const float TIME = 0.2f;
    scaleInterpolator.addTarget(0f, TIME, iTween.EaseType.easeInBack);
    active = false;
  }
}
