/*
 * Declares by-name animation control: plain and override setters, each optionally taking a
 * Sprite2DAnimationCallback, plus switches for blocking, enabling, and the next animation.
 */
using UnityEngine;

public interface AnimationInterface {
	void setAnimation(string animationName);
	void setAnimationOverride(string animationName);

	void disableNextAnimation();

	void enableNextAnimation ();

	void setAnimation(string animationName, Sprite2DAnimationCallback callback);
	void setAnimationOverride(string animationName, Sprite2DAnimationCallback callback);

	void setBlocked(bool blocked);

	void setEnabled(bool enabled);

	string getCurrentAnimationName();
}
