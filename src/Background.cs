/*
 * Stores a background piece's unscaled width and height, which BackgroundLayer reads to scale and
 * tile it.
 */
using UnityEngine;

public class Background : BaseMonoBehaviour {
  public float width;
  public float height;
}
