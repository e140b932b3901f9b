using System.Linq;
using UnityEngine;
using Xunit;

public class GridTests : SceneTest
{
	GameArrayGizmo grid => Get<GameArrayGizmo>("Grid");

	void Fill(bool red, params int[] cells)
	{
		foreach (int cell in cells) grid.StartCoroutine(grid.FillBlockEva(cell, red));
		Engine.Run(0.1f);
	}

	[Fact]
	public void FourRedInARowMakeRedTheWinner()
	{
		Fill(true, 37, 38, 39, 40);
		grid.StartCoroutine(grid.EvaluateRow(4, 0, true, false));
		Engine.Run(3);
		Assert.True(scene.objects["Confetti"].activeSelf);
		Assert.Equal("red", Get<BallonsMatSwitch>("Balloons").renderers[0].sharedMaterial.name);
	}
}
