/*
 * Tests pin down the rules for three parts: ValueInterpolator's easing, target sequence and
 * looping; SeedRandom's ranges, weighted picks and spread; and how Person impacts and death work
 * inside a running game. The game tests use StartGame, AddPerson and Frames from Play, and each
 * check follows a set number of frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// The rules the jobs rest on.
public class RuleTests : Play
{
	[Theory]
	[InlineData(iTween.EaseType.linear, .5f, .5f)]
	[InlineData(iTween.EaseType.easeInQuad, .5f, .25f)]
	[InlineData(iTween.EaseType.easeOutQuad, .5f, .75f)]
	[InlineData(iTween.EaseType.easeInOutQuad, .25f, .125f)]
	[InlineData(iTween.EaseType.easeInBack, .5f, -.0877f)]
	[InlineData(iTween.EaseType.easeOutBack, .5f, 1.0877f)]
	[InlineData(iTween.EaseType.easeOutBounce, .5f, .7656f)]
	public void EasingShapesTheWayToATarget(iTween.EaseType ease, float time, float expected)
	{
		// With a start of 0 and a target of 1 over one second, update returns the eased fraction
		// itself. For example, easeInQuad at .5 gives .5² = .25. Values are compared to 3 decimal
		// places.
		ValueInterpolator interpolator = new ValueInterpolator(0f);
		interpolator.addTarget(1f, 1f, ease);
		Assert.Equal(expected, interpolator.update(time), 3);
	}

	[Fact]
	public void TargetsAreReachedInTurnAndTheLastOneHolds()
	{
		ValueInterpolator interpolator = new ValueInterpolator(2f);
		interpolator.addTarget(4f, 1f);
		interpolator.addTarget(0f, 2f);
		// Half of the first one-second leg from 2 to 4 gives 3. The next 1.5s reaches 2s in total,
		// halfway through the two-second leg from 4 to 0, which gives 2.
		Assert.Equal(3f, interpolator.update(.5f));
		Assert.Equal(2f, interpolator.update(1.5f));
		Assert.False(interpolator.isFinished());
		// Only 1s of the last leg is left, so the extra time stops at 0 and stays there.
		Assert.Equal(0f, interpolator.update(1.5f));
		Assert.True(interpolator.isFinished());
	}

	[Fact]
	public void LoopingStartsOverAndReportsEachPassOnlyWhenAsked()
	{
		ValueInterpolator silent = new ValueInterpolator(0f, true);
		ValueInterpolator reporting = new ValueInterpolator(0f, true, true);
		foreach (ValueInterpolator interpolator in new[] { silent, reporting })
		{
			interpolator.addTarget(1f, 1f);
			// 1.25s into a one-second loop wraps around to .25.
			Assert.Equal(.25f, interpolator.update(1.25f));
		}
		Assert.False(silent.isFinished());
		// Only the third constructor argument makes isFinished report a finished pass, and the
		// next update clears it.
		Assert.True(reporting.isFinished());
		reporting.update(.25f);
		Assert.False(reporting.isFinished());
	}

	[Fact]
	public void SeedRandomIntRangesIncludeBothEndsAndRepeatForASeed()
	{
		SeedRandom random = new SeedRandom(7);
		// Both ends show up, so the int Range includes its upper bound.
		Assert.Equal(new[] { 2, 3 }, Enumerable.Range(0, 200).Select(i => random.Range(2, 3)).Distinct().OrderBy(i => i));
		Assert.Equal(new[] { 5, 6, 7 }, Enumerable.Range(0, 200).Select(i => random.GetInt(5, 7)).Distinct().OrderBy(i => i));
		Assert.Equal(new SeedRandom(7).Range(0f, 1f), new SeedRandom(7).Range(0f, 1f));
	}

	class Weight : RandomUtility.Weighted
	{
		public float weight;
		public float getWeight() { return weight; }
	}

	[Fact]
	public void SeedRandomPicksByWeight()
	{
		SeedRandom random = new SeedRandom(1);
		var items = new[] { 1f, 0f, 3f }.Select(w => new Weight { weight = w }).ToList();
		int[] picks = new int[3];
		for (int i = 0; i < 400; i++)
		{
			picks[items.IndexOf(random.PickWeighted(items))]++;
		}
		// Weights 1:0:3 expect 100 of 400 picks for the first item, and a zero weight is never
		// picked.
		Assert.InRange(picks[0], 60, 140);
		Assert.Equal(0, picks[1]);
	}

	[Fact]
	public void QuadRandStaysWithinTheSpreadAndGathersAtTheMean()
	{
		SeedRandom random = new SeedRandom(1);
		float[] values = Enumerable.Range(0, 1000).Select(i => random.GetQuadRand(5f, 4f)).ToArray();
		// Values stay within 5±4, and more than 650 of 1000 fall within 5±2.
		Assert.All(values, v => Assert.InRange(v, 1f, 9f));
		Assert.True(values.Count(v => v > 3f && v < 7f) > 650);
		Assert.Equal(new[] { -1, 1 }, Enumerable.Range(0, 100).Select(i => random.GetSign()).Distinct().OrderBy(i => i));
	}

	[Fact]
	public void OpposingImpactsOnOneAxisCrushButOnDifferentAxesOrRemovedDoNot()
	{
		StartGame();
		Person crossed = AddPerson(new Vector2(200f, 0f));
		crossed.AddImpact(new Impact { from = new Vector2i(1, 0) });
		crossed.AddImpact(new Impact { from = new Vector2i(0, 1) });
		Person removed = AddPerson(new Vector2(210f, 0f));
		Impact left = new Impact { from = new Vector2i(-1, 0) };
		removed.AddImpact(left);
		removed.RemoveImpact(left);
		removed.AddImpact(new Impact { from = new Vector2i(1, 0) });
		Frames(1);
		Assert.False(crossed.IsDead());
		Assert.False(removed.IsDead());
		// This impact opposes the (0, 1) impact on the same axis, so the next frame kills the
		// person.
		crossed.AddImpact(new Impact { from = new Vector2i(0, -1) });
		Frames(1);
		Assert.True(crossed.IsDead());
	}

	[Fact]
	public void DeadEntitiesLeaveTheUpdatesThenAreDestroyedAFrameLater()
	{
		StartGame();
		Person person = AddPerson(new Vector2(200f, 0f));
		person.SetDead();
		Frames(1);
		Assert.DoesNotContain(person, game.GetEntities<Person>());
		// Unity objects compare equal to null once destroyed, so the person still exists one frame
		// after it leaves the entity list.
		Assert.True(person != null);
		Frames(1);
		Assert.True(person == null);
	}
}
