/*
 * A floating score label that pops in, holds, shrinks away and destroys itself, drifting upward at
 * one unit per second the whole time.
 */
using System;
using TMPro;
using UnityEngine;

public class GUIScore : UpdatableEntity
{
	public void Init(Vector2 loc, string text, Color textColor)
	{
		Vector2 labelLoc = loc + new Vector2(this.game.rand.Range(-0.25f, 0.25f), this.game.rand.Range(0.5f, 0.08f));
		// A random z between -1.1 and -1 gives overlapping labels different depths.
		base.transform.position = new Vector3(labelLoc.x, labelLoc.y, this.game.rand.Range(-1.1f, -1f));
		this.label.text = text;
		this.label.color = textColor;
		// Scale bounces up to 0.5 over 1.2 s, holds 0.5 s, drops to 0.2 over 0.2 s and to 0 over
		// 0.2 s, so the label lives 2.1 s.
		this.scaleInterpolator = new ValueInterpolator(0f, false, true);
		this.scaleInterpolator.addTarget(0.5f, 1.2f, iTween.EaseType.easeOutBounce);
		this.scaleInterpolator.addTarget(0.5f, 0.5f);
		this.scaleInterpolator.addTarget(0.2f, 0.2f);
		this.scaleInterpolator.addTarget(0f, 0.2f, iTween.EaseType.easeInBack);
		this.scaleContainer.localPosition += new Vector3(0f, 0f, this.game.rand.Range(0f, 0.1f));
	}

	public override void UpdateEntity(float dt)
	{
		float scale = this.scaleInterpolator.update(dt);
		// Only x and y follow the curve; the z scale stays 0.75.
		this.scaleContainer.localScale = new Vector3(scale, scale, 0.75f);
		base.SetLoc(base.GetLoc() + new Vector2(0f, dt * 1f));
		if (this.scaleInterpolator.isFinished())
		{
			this.SetDead();
		}
	}

	public Transform scaleContainer;

	public TextMeshPro label;

	private ValueInterpolator scaleInterpolator;
}
