/*
 * Checks the cuckoo clock's hold on the line at z = -3.25: space removes a stone that has passed
 * it, and a click on the clock pokes the bird out even with nothing there.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CuckooTests : SceneTest
{
	[Fact]
	public void SpaceBlocksTheNewestStonePassingTheHouse()
	{
		StartGame();
		Pierre2 stone = Launch(5, 15);
		// Space only counts once the stone is past z = -3.25.
		Assert.True(Until(() => stone.transform.position.z > -3.25f, 5));
		Type("key space");
		Assert.True(Until(() => stone == null, 3));
		Assert.True(Until(() => Stones().Length == 1 && !Stones()[0].redness, 5));
	}

	[Fact]
	public void BlockJustAfterAFakePokeRunsToItsEndAndTheBirdComesHome()
	{
		StartGame();
		Pierre2 stone = Launch(5, 15);
		// Samples t every 0.02 s for up to 6 s. Start z -7.5 plus 15 times the speed curve must
		// exceed -3.25, so the curve value must pass about 0.283. First throws if no sample gets
		// there.
		float enter = Enumerable.Range(0, 300).Select(k => k * 0.02f).First(t => Lane(5).z + 15 * stone.speedCurve.Evaluate(t * stone.vitesse / 15) > -3.25f);
		// Clicks the clock 0.56 s before entry so the fake poke is still running at the block. The
		// invariant format keeps a decimal point in the wait.
		Type(FormattableString.Invariant($"wait {enter - 0.56f}"), "hover Clock", "click");
		Assert.True(Until(() => stone.transform.position.z > -3.25f, 1));
		Type("key space");
		Assert.True(Until(() => stone == null, 3));
		Type("wait 1");
		Assert.Equal(0, Get<CoucouFlasher>("Coucou").bird.localPosition.x, 2);
	}

	[Fact]
	public void ClickOnTheClockWithNothingInFrontIsAFakePoke()
	{
		StartGame();
		Pierre2 stone = Launch(5, 9.5f);
		Type("hover Clock", "click", "wait 0.1");
		// A poked-out bird sits at local x 0.5; home is 0.
		Assert.Equal(0.5f, Get<CoucouFlasher>("Coucou").bird.localPosition.x, 2);
		Type("wait 6");
		// Power 9.5 from -7.5 leaves the stone at 2, so the poke did not touch it.
		Assert.Equal(2, stone.transform.position.z, 1);
		Assert.Equal(0, Get<CoucouFlasher>("Coucou").bird.localPosition.x, 2);
	}
}
