/*
 * Tiles background copies rightward at a fixed height. Each update spawns pieces until the right
 * edge, lastX, passes the camera's right edge.
 */
using UnityEngine;

public class BackgroundLayer : UpdatableEntity {
  public Background backgroundPrefab;
  private float lastX;
  private float y;
  private float height;
  private int count = 0;

  public void Init(float initialX, float y, float height) {
    this.y = y;
    this.height = height;
    lastX = initialX;
    // Calling with zero time fills the visible area at once.
    UpdateEntity(0);
  }

  public override void UpdateEntity(float dt) {
    while (lastX < game.camera.GetTopRight().x) {
      SpawnBackground();
    }
  }

  private void SpawnBackground() {
    Background background = Object.Instantiate(backgroundPrefab);
    float backgroundWidth = background.width;
    float backgroundHeight = background.height;
    float expectedHeight = height;
    // For a height of 10 and a piece of 5x4, scale is 2.5, so the expected width of 12.5 advances
    // lastX.
    float scale = expectedHeight / backgroundHeight;
    float expectedWidth = backgroundWidth * scale;

    background.localScale = new Vector3(scale, scale, 1f);
    background.position = new Vector3(lastX, y, background.position.z + count * 0.01f);
    lastX += expectedWidth;
  }
}
