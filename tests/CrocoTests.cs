/*
 * Drives whole games through the scene to check the croco that eats stones landing past the back
 * edge. Eat launches a stone and samples every frame until the stone is destroyed. Each frame it
 * records the body animator's myanim values, the furthest body x, when ExplosionR first shows and
 * the head angles. The tests then assert on what it returned and on the reach field it left
 * behind. Other tests check that a reset mid-approach returns the croco to restpos and that the
 * queueB tail swish starts only in a game.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CrocoTests : SceneTest
{
	Animator body => Get<Animator>("CrocoBody");
	/// <summary>
	/// Largest CrocoBody x seen during Eat. It starts at 0 and is only raised, so an all-negative
	/// path leaves it at 0.
	/// </summary>
	float reach;

	// Follows the croco while the stone lands past the back edge, until the croco is back at rest
	// and the next stone is loaded; the chomp must wait for the stone to come to rest.
	// headAngles gets, while the croco eyes its food, the head's angle to the body and to the food.
	HashSet<int> Eat(int lane, float power, List<(float body, float food)> headAngles)
	{
		StartGame();
		Pierre2 stone = Launch(lane, power);
		var moves = new HashSet<int>();
		bool exploded = false;
		// z holds the stone's last seen z. zAtChomp copies z on the first frame ExplosionR is
		// active, before z is updated for that frame. Equality at the end therefore means the
		// stone did not move from that point until it was destroyed.
		float z = 0, zAtChomp = 0;
		Assert.True(Until(() =>
		{
			moves.Add(body.GetInteger("myanim"));
			reach = System.Math.Max(reach, Position("CrocoBody").x);
			// This must run before the |= below, or only the first activation would not be caught.
			if (!exploded && scene.objects["ExplosionR"].activeSelf) zAtChomp = z;
			exploded |= scene.objects["ExplosionR"].activeSelf;
			if (stone != null) z = stone.transform.position.z;
			Transform head = scene.objects["CrocoHead"].transform;
			// foodtgt is null when the croco has no target, so angles are only gathered while it
			// has one.
			Transform food = Get<CrocoCrawler>("Croco").foodtgt;
			if (food != null)
				headAngles.Add((Vector3.Angle(head.forward, scene.objects["CrocoBody"].transform.forward), Vector3.Angle(head.forward, food.position - head.position)));
			return stone == null;
		}, 12));
		Assert.True(exploded);
		Assert.Equal(z, zAtChomp);
		// Shown lists quads in rising order, so Take(1) checks that the lowest pose on Guy3's sign
		// is 0.
		Assert.Equal(new[] { 0 }, Shown("Guy3Sign").Take(1));
		// A single stone that is not red means the eaten stone is gone and the other side's stone
		// is loaded.
		Assert.True(Until(() => Stones().Length == 1 && !Stones()[0].redness, 6));
		Assert.Equal(Get<CrocoCrawler>("Croco").restpos, Position("CrocoBody"));
		return moves;
	}

	[Fact]
	public void CrocoWalksToANearRowStoneAndEatsIt()
	{
		var headAngles = new List<(float body, float food)>();
		HashSet<int> moves = Eat(2, 12.8f, headAngles);
		// The body never passed x = 1.
		Assert.True(reach < 1);
		Assert.Contains(1, moves);
		// The near-row approach uses move 1 and never move 2, the value the far-row test expects.
		Assert.DoesNotContain(2, moves);
		// The last sample keeps the head within 60 degrees of the body, with a small float
		// tolerance.
		Assert.True(headAngles.Last().body <= 60.01f);
		// At some frame the head pointed within 10 degrees of the food.
		Assert.True(headAngles.Min(a => a.food) < 10);
	}

	[Fact]
	public void CrocoIceSlidesToAFarRowStone()
	{
		Assert.Contains(2, Eat(7, 11.5f, new List<(float, float)>()));
	}

	[Fact]
	public void LandingAroundTheEdgeOnlyFakesAnApproach()
	{
		StartGame();
		Pierre2 stone = Launch(5, 10.1f);
		Assert.True(Until(() => body.GetInteger("myanim") == 1, 4));
		// Guy3's sign shows pose 16 during the feint.
		Assert.True(Until(() => Shown("Guy3Sign").Contains(16), 10));
		Assert.True(Until(() => Stones().Length == 2, 10));
		// The landed stone still exists although the next one is loaded, so nothing was eaten.
		Assert.NotNull(stone);
		Assert.Equal(Get<CrocoCrawler>("Croco").restpos, Position("CrocoBody"));
	}

	[Fact]
	public void ResetDuringAnApproachRestsTheCrocoForAFreshStartAndIdleSwishes()
	{
		StartGame();
		var croco = Get<CrocoCrawler>("Croco");
		Launch(3, 11.5f);
		// Waits until the croco has left restpos, so the reset below lands mid-approach.
		Assert.True(Until(() => Vector3.Distance(croco.restpos, Position("CrocoBody")) > 0, 8));
		Type("wait 0.3", "hover Reset", "click", "wait 4");
		Assert.Equal(croco.restpos, Position("CrocoBody"));
		// The swish is off right after reset and comes back within 20 seconds.
		Assert.False(body.GetBool("queueB"));
		Assert.True(Until(() => body.GetBool("queueB"), 20));
		Launch(3, 11.5f);
		Assert.True(Until(() => Vector3.Distance(croco.restpos, Position("CrocoBody")) > 0, 8));
		// On the first frame the croco has moved it is within 0.1 of restpos, so it starts a fresh
		// approach from rest.
		Assert.True(Vector3.Distance(croco.restpos, Position("CrocoBody")) < 0.1f);
	}

	[Fact]
	public void TailSwishesWhileRestingOnlyInAGame()
	{
		// Before StartGame, Until must time out after 20 seconds with no swish.
		Assert.False(Until(() => body.GetBool("queueB"), 20));
		StartGame();
		Assert.True(Until(() => body.GetBool("queueB"), 20));
	}
}
