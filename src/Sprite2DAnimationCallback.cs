/*
 * Callback object handed to the setAnimation overloads, notified through animationDone.
 */
using UnityEngine;

public interface Sprite2DAnimationCallback {
    void animationDone();
}
