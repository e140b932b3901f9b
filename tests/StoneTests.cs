/*
 * Launches stones in whole games and checks where they stop and which tile they colour. The cases
 * are a stop at contact, a bounce off the wall, and a poke by the cuckoo short of the board. The
 * tests also check the red and blue turns, and Guy1's sign after two cells in a line.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoneTests : SceneTest
{
	/// <summary>
	/// For example, (0.875, 0, 2.0) gives x index 2 and z index 5, so cell 23.
	/// </summary>
	static int Cell(Vector3 p) => Mathf.FloorToInt(p.x / 0.35f) * 9 + Mathf.FloorToInt(p.z / 0.35f);

	Color red => Get<GameArrayGizmo>("Grid").colorRed;
	Color blue => Get<GameArrayGizmo>("Grid").colorBlue;

	[Fact]
	public void PadPicksTheLaneAndLaunchesWithTheMeter()
	{
		StartGame();
		Pierre2 stone = Stones().Single();
		Material pad = Get<Renderer>("Pad").material;
		MouseAt(Lane(1));
		Type("wait 0.2", "click", "wait 1");
		// Lane 1 ignores the click, so the stone stays on the rack.
		Assert.Equal(-7.5f, stone.transform.position.z);
		MouseAt(Lane(3));
		Type("wait 0.2");
		Assert.Equal(0.875f, stone.transform.position.x, 3);
		Assert.Equal(0.4f, pad.GetFloat("_Lane"), 3);
		Assert.True(Until(() => pad.GetFloat("_Transluc") > 0.58f && pad.GetFloat("_Transluc") < 0.65f, 2));
		// Maps the meter to power: a reading of 0.6 gives 8.8, so the stone stops at z 1.3.
		float power = (pad.GetFloat("_Transluc") - 0.2f) * 12 + 4;
		Type("click", "wait 6");
		Assert.Equal(-7.5f + power, stone.transform.position.z, 1);
		Assert.Equal(red, Tile(Cell(stone.transform.position)));
	}

	[Fact]
	public void StoneAheadStopsAtContactAndTheStruckStoneCarriesOn()
	{
		StartGame();
		Pierre2 first = Launch(5, 9.8f);
		Type("wait 7");
		Pierre2 second = Launch(5, 11.2f);
		Type("wait 7");
		// The first stone stopped at -7.5 + 9.8 = 2.3, and the second stops 0.31 short of it. Cell
		// 42 was the first stone's own cell, which is white now that it has moved on.
		Assert.Equal(2.3f - 0.31f, second.transform.position.z, 1);
		Assert.Equal(blue, Tile(Cell(second.transform.position)));
		Assert.Equal(Color.white, Tile(42));
		Assert.True(Until(() => first == null, 8));
	}

	[Fact]
	public void StonePastTheWallBouncesBackOntoTheBoard()
	{
		StartGame();
		Pierre2 stone = Launch(5, 14);
		Assert.True(Until(() => stone.transform.position.z > 4, 6));
		Type("wait 6");
		// Power 14 would reach 6.5. Reflected at 4.1, the stone ends at 1.7.
		Assert.Equal(4.1f - (6.5f - 4.1f), stone.transform.position.z, 1);
		Assert.Equal(red, Tile(Cell(stone.transform.position)));
	}

	[Fact]
	public void StoneShortOfTheBoardIsPokedAwayByTheCuckoo()
	{
		StartGame();
		// Power 5 stops the stone at z -2.5, short of the board.
		Pierre2 stone = Launch(5, 5);
		Assert.True(Until(() => Position("Coucou").z < -2.49f, 4));
		Assert.True(Until(() => stone == null, 6));
		Assert.True(Until(() => Stones().Length == 1 && !Stones()[0].redness, 4));
		Type("wait 1");
		Assert.Equal(-1.9f, Position("Coucou").z, 2);
	}

	[Fact]
	public void FourTurnsLoadOneStoneEachRedBlueRedBlue()
	{
		StartGame();
		for (int turn = 0; turn < 4; turn++)
		{
			Assert.Equal(turn + 1, Stones().Length);
			Assert.Equal(turn % 2 == 0, Stones().Last().redness);
			// The page offset is 1 on red's turns and 0.5 on blue's.
			Assert.Equal(turn % 2 == 0 ? 1 : 0.5f, Get<Renderer>("Page").material.mainTextureOffset.x);
			Launch(2 + turn, 9);
			Type("wait 8");
		}
		// Every stone stays, so four launches leave five, the loaded one included.
		Assert.Equal(5, Stones().Length);
	}

	[Fact]
	public void BounceBackIsNiceAPlainLandingIsNotAndTwoInALineMakeGuyOneSayTwoToGo()
	{
		StartGame();
		Launch(2, 8);
		Assert.False(Until(() => Get<Animation>("Guy1")["ShowSign"].enabled, 8));
		Launch(7, 14);
		Assert.True(Until(() => Shown("Guy1Sign").SequenceEqual(new[] { 0 }), 8));
		Type("wait 6");
		Launch(3, 8);
		// Red's two stones land at cells 10 and 19, one column apart at the same z row. That is
		// two in a line, so pose 9 shows.
		Assert.True(Until(() => Shown("Guy1Sign").Contains(9), 12));
	}
}
