/*
 * Each update advances a time counter and maps it through the queued segments in order. Each
 * segment eases from the previous target (or from start, for the first) to its own target. Call
 * addTarget before updating to build the path; totalTime is the sum of the segment lengths.
 * isFinished reflects the state left by the last update.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A value that moves from its start through queued targets, each reached over its own time and
/// easing. A looping one starts over from its start value.
/// </summary>
public class ValueInterpolator
{
	class Segment
	{
		public float target;
		public float time;
		public iTween.EaseType ease;
	}

	float start;
	bool loop;
	bool reportLoops;
	List<Segment> segments = new List<Segment>();
	float totalTime;
	float time;
	bool looped;

	public ValueInterpolator() : this(0f)
	{
	}

	public ValueInterpolator(float start) : this(start, false)
	{
	}

	public ValueInterpolator(float start, bool loop) : this(start, loop, false)
	{
	}

	/// <summary>
	/// With reportLoops, a looping interpolator reports finished on the update that starts it over.
	/// </summary>
	public ValueInterpolator(float start, bool loop, bool reportLoops)
	{
		this.start = start;
		this.loop = loop;
		this.reportLoops = reportLoops;
	}

	public void addTarget(float value, float time)
	{
		addTarget(value, time, iTween.EaseType.linear);
	}

	public void addTarget(float value, float time, iTween.EaseType ease)
	{
		segments.Add(new Segment { target = value, time = time, ease = ease });
		totalTime += time;
	}

	public float update(float dt)
	{
		time += dt;
		looped = false;
		// Example: segments of 1 s and 2 s give a totalTime of 3; at time 3.5 a looping
		// interpolator wraps to 0.5, which falls inside the first segment.
		if (loop && totalTime > 0f && time >= totalTime)
		{
			time %= totalTime;
			looped = true;
		}
		float from = start;
		float t = time;
		foreach (Segment segment in segments)
		{
			// Here t / segment.time runs from 0 up to just under 1. A zero-length segment is
			// always skipped, so its target is taken at once.
			if (t < segment.time)
			{
				return from + (segment.target - from) * Ease(segment.ease, t / segment.time);
			}
			t -= segment.time;
			from = segment.target;
		}
		// Past every segment the last target holds; with no segments at all the value stays at
		// start.
		return from;
	}

	public bool isFinished()
	{
		// A non-looping interpolator is finished once time reaches totalTime, so one with no
		// targets is finished after its first update.
		return loop ? reportLoops && looped : time >= totalTime;
	}

	static float Ease(iTween.EaseType ease, float t)
	{
		// s sets how far the back eases overshoot: easeOutBack rises above 1 before settling at
		// exactly 1 when t is 1.
		const float s = 1.70158f;
		switch (ease)
		{
			case iTween.EaseType.easeInQuad:
				return t * t;
			case iTween.EaseType.easeOutQuad:
				return t * (2f - t);
			case iTween.EaseType.easeInOutQuad:
				return t < .5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case iTween.EaseType.easeInBack:
				return t * t * ((s + 1f) * t - s);
			case iTween.EaseType.easeOutBack:
				t -= 1f;
				return t * t * ((s + 1f) * t + s) + 1f;
			case iTween.EaseType.easeOutBounce:
				if (t < 1f / 2.75f)
				{
					return 7.5625f * t * t;
				}
				if (t < 2f / 2.75f)
				{
					t -= 1.5f / 2.75f;
					return 7.5625f * t * t + .75f;
				}
				if (t < 2.5f / 2.75f)
				{
					t -= 2.25f / 2.75f;
					return 7.5625f * t * t + .9375f;
				}
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + .984375f;
			default:
				return t;
		}
	}
}
