/*
 * Counts elapsed time in Update and, once it reaches duration, destroys either the whole
 * GameObject or only this component. A duration of zero disables the countdown.
 */
using UnityEngine;

public class DestroyOnFinished : BaseMonoBehaviour {
  public bool destroyGameObject;
  public float duration;
  private float time;

  public void Init(float duration) {
    this.duration = duration;
  }

  public virtual void Update() {
    if (duration == 0f) {
      return;
    }
    time += Time.deltaTime;
    if (time >= duration) {
      if (destroyGameObject) {
        GameObject.Destroy(gameObject);
      } else {
        GameObject.Destroy(this);
      }
    }
  }
}
