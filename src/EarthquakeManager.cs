/*
 * Runs a timer of random earthquakes that each shake the camera, tilt it, and push physics bodies
 * sideways by changing the x part of global 2D gravity. StartQuake builds three ValueInterpolator
 * curves from one random intensity, and UpdateEntity advances each of them every frame until it
 * finishes and is set to null. Init must be called with the camera before updates begin, since any
 * update can reach the camera. Subscribers to OnQuake hear of each quake after the next one has
 * been scheduled.
 */
using UnityEngine;

public class EarthquakeManager : UpdatableEntity
{
	public void Init(CameraController camera)
	{
		this.camera = camera;
		this.timeUntilQuake = this.GetQuakeTime();
		this.angleSign = game.rand.GetSign();
		// The first quake is set to come after 5 seconds with a positive tilt sign, replacing the
		// random values from the two lines above.
		this.timeUntilQuake = 5f;
		this.angleSign = 1;
	}

	private float GetQuakeTime()
	{
		// Dividing the mean by difficultyMultiplier makes quakes more frequent at higher
		// difficulty; with averageWaitTime 20 and a multiplier of 2 the wait centers on 10
		// seconds.
		return game.rand.GetQuadRand(this.averageWaitTime / game.difficultyMultiplier, this.waitTimeStd);
	}

	public override void UpdateEntity(float dt)
	{
		this.timeUntilQuake -= dt;
		if (this.timeUntilQuake <= 0f)
		{
			this.StartQuake();
		}
		// A null interpolator means that effect is idle; each one is dropped once finished.
		if (this.quakeStrengthInterpolator != null)
		{
			float strength = this.quakeStrengthInterpolator.update(dt);
			this.Shake(strength);
			if (this.quakeStrengthInterpolator.isFinished())
			{
				this.quakeStrengthInterpolator = null;
			}
		}
		if (this.rotateInterpolator != null)
		{
			this.angle = this.rotateInterpolator.update(dt);
			// The camera turns opposite to the stored angle.
			this.camera.SetAngle(-this.angle);
			if (this.rotateInterpolator.isFinished())
			{
				this.rotateInterpolator = null;
			}
		}
		if (this.forceInterpolator != null)
		{
			float x = this.forceInterpolator.update(dt);
			// Only x is replaced, so the vertical gravity stays as configured.
			Physics2D.gravity = new Vector2(x, Physics2D.gravity.y);
			if (this.forceInterpolator.isFinished())
			{
				this.forceInterpolator = null;
			}
		}
	}

	private void Shake(float strength)
	{
		// A new random direction each frame produces jitter rather than a steady offset.
		Vector2 shakeOffset = game.rand.onUnitCircle * strength;
		this.camera.SetShakeOffset(shakeOffset);
	}

	private void StartQuake()
	{
		// Mathf.Lerp clamps its fraction to 0..1, so an intensity above 1 gives the max values;
		// with min duration 2, max 6 and intensity 0.5 the duration is 4.
		float intensity = Mathf.Abs(game.rand.GetQuadRand(0f, 1f));
		float strength = Mathf.Lerp(this.minQuakeStrength, this.maxQuakeStrength, intensity);
		float duration = Mathf.Lerp(this.minQuakeDuration, this.maxQuakeDuration, intensity);
		// Shake rises to its peak in the first 30% of the duration and fades over the remaining
		// 70%; in a 4 second quake the peak is at 1.2 seconds.
		this.quakeStrengthInterpolator = new ValueInterpolator(0f, false, true);
		this.quakeStrengthInterpolator.addTarget(strength, duration * 0.3f, iTween.EaseType.easeOutQuad);
		this.quakeStrengthInterpolator.addTarget(0f, duration * 0.7f, iTween.EaseType.easeInOutQuad);
		if (game.rand.Roll(0.6f))
		{
			this.angleSign = -this.angleSign;
		}
		float targetAngle = this.angleSign * Mathf.Lerp(this.minAngle, this.maxAngle, intensity);
		// Starting from the current angle lets a quake that begins during an earlier tilt continue
		// without a jump; the tilt peaks at 40% and is back at zero at 80% of the duration.
		this.rotateInterpolator = new ValueInterpolator(this.angle, false, true);
		this.rotateInterpolator.addTarget(targetAngle, duration * 0.4f, iTween.EaseType.easeOutQuad);
		this.rotateInterpolator.addTarget(0f, duration * 0.4f, iTween.EaseType.easeInOutQuad);
		// The sideways push points opposite to the tilt sign; it ramps up over 30%, holds for 40%,
		// then fades over the last 30%.
		float force = -this.angleSign * Mathf.Lerp(this.minForce, this.maxForce, intensity);
		this.forceInterpolator = new ValueInterpolator(0f, false, true);
		this.forceInterpolator.addTarget(force, duration * 0.3f, iTween.EaseType.easeOutQuad);
		this.forceInterpolator.addTarget(force, duration * 0.4f, iTween.EaseType.easeOutQuad);
		this.forceInterpolator.addTarget(0f, duration * 0.3f, iTween.EaseType.easeInOutQuad);
		this.timeUntilQuake = this.GetQuakeTime();
		if (this.OnQuake != null)
		{
			this.OnQuake();
		}
		if (game.rand.Roll(0.5f))
		{
		    string quakeSFX = game.rand.Pick(new string[] { "EathShake" });
		    SoundManager.PlaySFX(quakeSFX, false, 0f, 0.7f);
		}
	}

	public float averageWaitTime;

	public float waitTimeStd;

	public float minQuakeStrength;

	public float maxQuakeStrength;

	public float minQuakeDuration;

	public float maxQuakeDuration;

	public float minAngle;

	public float maxAngle;

	public float minForce;

	public float maxForce;

	public EarthquakeManager.EarthquakeCallback OnQuake;

	private float timeUntilQuake;

	private bool quaking;

	private float quakeStrength;

	private ValueInterpolator quakeStrengthInterpolator;

	private ValueInterpolator rotateInterpolator;

	private ValueInterpolator forceInterpolator;

	private int angleSign;

	private float angle;

	private CameraController camera;

	public delegate void EarthquakeCallback();
}
