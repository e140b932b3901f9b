/*
 * Paints grid cells red or blue through the grid's own coroutines, then runs row evaluation and
 * checks the balloons, confetti, shine, log lines and the win sequence. Fill and Evaluate each run
 * the engine long enough for their coroutines to finish before any assert.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GridTests : SceneTest
{
	GameArrayGizmo grid => Get<GameArrayGizmo>("Grid");

	void Fill(bool red, params int[] cells)
	{
		// Each cell gets its own coroutine, and 0.1 s lets them all finish.
		foreach (int cell in cells) grid.StartCoroutine(grid.FillBlockEva(cell, red));
		Engine.Run(0.1f);
	}

	void Evaluate(params int[] rows)
	{
		// Each row is evaluated with 0 and the flags true and false, followed by 1.5 s of play.
		foreach (int row in rows) grid.StartCoroutine(grid.EvaluateRow(row, 0, true, false));
		Engine.Run(1.5f);
	}

	/// <summary>
	/// The first renderer's material name is "red", "blue" or "tie" in these tests.
	/// </summary>
	string Balloons => Get<BallonsMatSwitch>("Balloons").renderers[0].sharedMaterial.name;

	[Fact]
	public void RedLineWinsTheGameAndReturnsToTheMenu()
	{
		StartGame();
		Fill(true, 37, 38, 39, 40);
		Evaluate(4);
		Assert.True(scene.objects["Confetti"].activeSelf);
		Assert.Equal("red", Balloons);
		// The winning tile no longer shows plain colorRed.
		Assert.NotEqual(grid.colorRed, Tile(38));
		Assert.Equal(Vector2.zero, Get<Renderer>("Guy2Flag").material.mainTextureOffset);
		Assert.True(Get<Animation>("Guy2")["Drapeau"].enabled);
		Assert.Equal(new Vector2(1, 1), Get<Renderer>("Page").material.mainTextureOffset);
		Type("wait 5");
		Assert.True(Get<Animation>("Guy3")["showsignsmll"].normalizedTime >= 1);
		Type("wait 21");
		// 26 s after the win the camera is back at the menu.
		Assert.Equal(Position("MenuCam"), Camera.main.transform.position);
	}

	[Theory]
	[InlineData(true, 2, new[] { 10, 19, 28, 37 })]
	[InlineData(true, 3, new[] { 10, 20, 30, 40 })]
	[InlineData(true, 3, new[] { 16, 24, 32, 40 })]
	[InlineData(true, 1, new[] { 13, 14, 15, 16 })]
	[InlineData(false, 2, new[] { 10, 19, 28, 37 })]
	[InlineData(false, 3, new[] { 10, 20, 30, 40 })]
	[InlineData(false, 3, new[] { 16, 24, 32, 40 })]
	[InlineData(false, 1, new[] { 13, 14, 15, 16 })]
	public void FourInALineAlongColumnsDiagonalsAndRowsCount(bool red, int row, int[] cells)
	{
		Fill(red, cells);
		Evaluate(row);
		Assert.Equal(red ? "red" : "blue", Balloons);
	}

	[Fact]
	public void LinesStopAtTheBlackBorder()
	{
		// Cells 33, 34, 37 and 38 skip 35 and 36, and 50, 59 and 68 are only three, so no win.
		Fill(true, 33, 34, 37, 38, 50, 59, 68);
		Evaluate(3, 4, 7);
		Assert.False(scene.objects["Confetti"].activeSelf);
	}

	[Theory]
	[InlineData(new[] { 10, 11, 12, 13 }, new[] { 28, 29, 30, 31, 46, 47, 48, 49 }, "blue")]
	[InlineData(new[] { 10, 11, 12, 13 }, new[] { 28, 29, 30, 31 }, "tie")]
	public void TheSideWithMoreLinesWins(int[] red, int[] blue, string balloons)
	{
		Fill(true, red);
		Fill(false, blue);
		Evaluate(1, 3, 5);
		Assert.Equal(balloons, Balloons);
	}

	[Fact]
	public void EndOfTurnRecapCountsRowSeven()
	{
		// Two adjacent red cells in row seven make EvaluateGrid log a max of 2 and "Two to go"
		// once each.
		Fill(true, 68, 69);
		grid.StartCoroutine(grid.EvaluateGrid());
		Engine.Run(0.5f);
		Assert.Equal(1, Count("red max: 2"));
		Assert.Equal(1, Count("Red: Two to go"));
	}

	[Fact]
	public void LineOfSevenIsTheLuckySeven()
	{
		// A line of seven tints Shine with red.
		Fill(true, 10, 11, 12, 13, 14, 15, 16);
		Evaluate(1);
		Assert.Equal(grid.colorRed, Get<Renderer>("Shine").sharedMaterial.color);
		Assert.Equal("red", Balloons);
	}
}
