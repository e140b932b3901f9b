/*
 * Builds a lane and a sling on the pad, then checks that hovering moves the loaded stone onto it
 * and that a click launches it, with either lane component. A second test checks that GridEditor
 * cycles a tile's colour on each click.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LaneTests : SceneTest
{
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void HoveredLaneCarriesTheStoneAndTheSlingLaunchesIt(bool objClick)
	{
		StartGame();
		Transform pad = scene.objects["Pad"].transform;
		var sling = new GameObject("Sling");
		sling.transform.SetParent(pad, false);
		sling.AddComponent<SlingShot>();
		// Layer 8 and the box collider let the mouse hit the lane. x 0.875 is lane 3: 3 × 0.35 -
		// 0.175.
		var lane = new GameObject("Lane3") { layer = 8 };
		lane.transform.SetParent(pad, false);
		lane.transform.position = new Vector3(0.875f, 0, -17);
		lane.AddComponent<BoxCollider>().size = new Vector3(0.35f, 0.1f, 4);
		if (objClick) lane.AddComponent<ObjClick>().slingObject = sling.transform;
		else lane.AddComponent<LaneClick>().slingObject = sling.transform;
		Pierre2 stone = Stones().Single();
		MouseAt(lane.transform.position);
		Type("wait 0.2");
		if (!objClick)
		{
			// Leaving the launch phase puts the stone back at the rack's z of -7.5, and
			// re-entering restores it.
			lane.GetComponent<LaneClick>().SwitchLaunchPhase(false);
			Assert.Equal(-7.5f, stone.transform.position.z);
			lane.GetComponent<LaneClick>().SwitchLaunchPhase(true);
		}
		// Compares string forms, so rounded coordinates are enough.
		Assert.Equal(new Vector3(0.875f, 0, -19.5f).ToString(), stone.transform.position.ToString());
		float length = sling.transform.localScale.z;
		Type("wait 0.3");
		// The sling stretches over 0.3 s.
		Assert.NotEqual(length, sling.transform.localScale.z);
		Type("click", "wait 1");
		Assert.True(stone.transform.position.z > -17);
	}

	[Fact]
	public void ClickOnAGridCellCyclesItsColour()
	{
		StartGame();
		scene.objects["Tiles"].AddComponent<GridEditor>().blocksize = 0.35f;
		Type("wait 0.1");
		// The mouse at (0.8, 1.15) gives x index 2 and z index 3 at block size 0.35: cell 2 × 9 +
		// 3 = 21.
		MouseAt(new Vector3(2 * 0.35f + 0.1f, 0, 3 * 0.35f + 0.1f));
		var grid = Get<GameArrayGizmo>("Grid");
		foreach (Color colour in new[] { grid.colorRed, grid.colorBlue, Color.white })
		{
			Type("click");
			Assert.Equal(colour, Tile(21));
		}
	}
}
