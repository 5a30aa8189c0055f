/*
 * A tile that shows one of several stage containers at a time. Each Break advances the stage, and
 * the tile dies once the stage runs past the last container.
 */
using UnityEngine;
using System.Collections.Generic;

public class BreakableTile : Tile {
  public List<Transform> stageContainers;
  private int stage = 0;

  public override void Create() {
    base.Create();
    SetStage(stage);
  }

  private void SetStage(int stage) {
    this.stage = stage;
    for (int i = 0; i < stageContainers.Count; ++i) {
      // Only the container whose index matches the stage stays active.
      stageContainers[i].gameObject.SetActive(i == stage);
    }
  }

  public void Break() {
    AdvanceStage();
  }

  public bool IsBroken() {
    // With 3 containers, stages 0 to 2 are shown; the third break makes the stage 3, so the tile
    // is broken and dies.
    return stage >= GetStageCount();
  }

  private int GetStageCount() {
    return stageContainers.Count;
  }

  public void AdvanceStage() {
    stage++;
    if (IsBroken()) {
      SetDead();
    } else {
      SetStage(stage);
    }
  }
}
