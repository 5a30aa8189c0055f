/*
 * Recolors an animation texture. A seeded random picks one replacement per RecolorData entry, and
 * every pixel near an entry's original color is swapped for that replacement. The result is
 * written to a new texture that replaces data.texture.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RecolorData {
  public Color32 originalColor;
  public List<Color32> validColors;
}

public class CustomAnimationManagerRecolorer : BaseMonoBehaviour {
  public List<RecolorData> recolorings = new List<RecolorData>();
  private int seed;

  private void RecolorTexture(CustomTextureAnimationData data) {
    Texture2D tex = data.texture as Texture2D;
    Texture2D result = new Texture2D(tex.width, tex.height, tex.format, false);
    Color32[] colors = tex.GetPixels32();
    List<Color32> newColors = new List<Color32>();
    // The same seed always yields the same picks, so recoloring is repeatable.
    SeedRandom rand = new SeedRandom(seed);
    for (int i = 0; i < recolorings.Count; ++i) {
      Color32 col32 = rand.Pick(recolorings[i].validColors);
      Color col = col32;
      // The replacement keeps the original color's alpha rather than the picked color's.
      col.a = recolorings[i].originalColor.a / 255f;
      newColors.Add(col);
    }
    for (int i = 0; i < colors.Length; ++i) {
      // The loop does not stop at a match, so a replaced pixel is then compared against later
      // entries using its new color.
      for (int j = 0; j < recolorings.Count; ++j) {
        if (IsSameColor(colors[i], recolorings[j].originalColor)) {
          colors[i] = newColors[j];
        }
      }
    }
    Debug.Log("Go from " + tex.width + "," + tex.height + " to " + result.width + "," + result.height);
    result.SetPixels32(colors);
    result.Apply();
    data.texture = result;
  }

  private bool IsSameColor(Color32 col1, Color32 col2) {
    // A channel difference of 39 still matches but 40 does not, and alpha must match exactly.
    const int THRES = 40;
    return Mathf.Abs(col1.r - col2.r) < THRES &&
           Mathf.Abs(col1.g - col2.g) < THRES &&
           Mathf.Abs(col1.b - col2.b) < THRES &&
           col1.a == col2.a;
  }
}
