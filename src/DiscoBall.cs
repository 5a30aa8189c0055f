/*
 * Furniture that slides in from above the camera and hangs there while ten colored light cones
 * flash in and out at random angles. Shaking or a quake releases it to fall under physics. Init
 * sets the position, builds the cones and subscribes to OnQuake. DestroyEntity unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;

public class DiscoBall : Furniture {
  public Transform line;
  public List<CustomTexture> cones;
  public List<Color> colors;
  private ValueInterpolator moveInterpolator;
  private List<ValueInterpolator> coneInterpolators =
      new List<ValueInterpolator>();
  private bool released = false;

  public void Init(float x) {
    float topY = game.camera.GetTopRight().y + 1f;
    SetLoc(new Vector2(x, topY));
    moveInterpolator = new ValueInterpolator(topY);
    // The ball starts one unit above the top edge and eases to one unit below it over 1 second.
    moveInterpolator.addTarget(game.camera.GetTopRight().y - 1f, 1f, iTween.EaseType.easeOutBack);

    // Add cones.
    const int NUM_CONES = 10;
    // Cones are cloned from the first one until there are ten, so at least one cone must be
    // assigned.
    while (cones.Count < NUM_CONES) {
      CustomTexture cone = GameObject.Instantiate(cones[0]);
      cone.transform.parent = cones[0].transform.parent;
      cone.transform.localPosition = cones[0].transform.localPosition;
      cones.Add(cone);
    }

    for (int i = 0; i < cones.Count; ++i) {
      ValueInterpolator interp =
          new ValueInterpolator(0, true, true);
      // Each cone fades in over 0.1 s, holds for 0.5 to 1.5 s, then fades out over 0.1 s.
      interp.addTarget(1f, 0.1f);
      interp.addTarget(1f, game.rand.Range(0.5f, 1.5f));
      interp.addTarget(0f, 0.1f);
      coneInterpolators.Add(interp);
      cones[i].transform.Rotate(Vector3.forward, game.rand.Range(0f, 360f));
      // Colors cycle by index; with 3 colors, cone 4 gets colors[1].
      cones[i].setColor(colors[i % colors.Count], "_Color");
    }
    game.earthquakeManager.OnQuake += OnQuake;
  }

  float GetSwitchTime() {
    return game.rand.Range(0.5f, 1f);
  }

  public override void UpdateEntity(float dt) {
    base.UpdateEntity(dt);
    if (moveInterpolator != null) {
      float newY = moveInterpolator.update(dt);
      SetLoc(new Vector2(GetLoc().x, newY));
      if (moveInterpolator.isFinished()) moveInterpolator = null;
    }

    for (int i = 0; i < coneInterpolators.Count; ++i ) {
      ValueInterpolator interp = coneInterpolators[i];
      float a = interp.update(dt);
      Color color = cones[i].getColor("_Color");
      // The interpolated value drives only the cone's alpha, leaving its assigned color intact.
      color.a = a;
      cones[i].setColor(color, "_Color");
      // Whenever a cone's cycle finishes, the cone is turned to a new random angle.
      if (interp.isFinished()) {
        CustomTexture cone = cones[i];
        cone.transform.Rotate(Vector3.forward, game.rand.Range(0f, 360f));
      }
    }
  }

  public override void SetShaking(bool shaking) {
    base.SetShaking(shaking);
    if (shaking) {
      if (!released) {
        ReleaseBall();
      }
    }
  }

  void ReleaseBall() {
    if (released) {
      return;
    }
    // Making the body non-kinematic hands the ball to physics so it falls.
    body.isKinematic = false;
    // Clearing the interpolator stops UpdateEntity from overriding the position that physics now
    // controls.
    moveInterpolator = null;
    line.gameObject.SetActive(false);
    released = true;
  }

  public override void DestroyEntity() {
    base.DestroyEntity();
    // Unsubscribing keeps the earthquake manager from calling OnQuake on a destroyed ball.
    game.earthquakeManager.OnQuake -= OnQuake;
  }

  public void OnQuake() {
    ReleaseBall();
  }
}
