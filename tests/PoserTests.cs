/*
 * Checks the mesh posers, the spline renderer and the path mover on bare objects, without the game
 * scene. A pose is a list of quads in a placeholder mesh, and a quad shows when its vertices are
 * nonzero. Poser builds a four-quad mesh with submeshes at vertices 0, 4, 8 and 12. It sets the
 * pose and anim strings and runs one frame so the component's start-up can pack them. The tests
 * then call the component's methods or set its inspector flags, which act on the next frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PoserTests : EngineTest
{
	static MeshPoserNew Poser(string[] poses, params string[] anims)
	{
		GameObject go = Obj("Poser");
		// Four quads match the four submesh starts below.
		go.AddComponent<MeshFilter>().sharedMesh = Scene.Quads(4);
		var poser = go.AddComponent<MeshPoserNew>();
		poser.submeshes = new[] { 0, 4, 8, 12 };
		poser.poses = poses;
		poser.anims = anims;
		// One frame lets start-up pack the pose strings before any call.
		Engine.Frame();
		return poser;
	}

	static int[] Shown(MonoBehaviour c) => Shown(c.GetComponent<MeshFilter>());

	[Fact]
	public void PosesArePackedAndShowOrHideTheirRanges()
	{
		MeshPoserNew poser = Poser(new[] { "1,3", "x,2", "0" });
		// Packing rewrites the "x" entry as 0.
		Assert.Equal(new[] { 1113, 1012, 10 }, poser.posesToInt);
		Assert.Equal("0,2", poser.poses[1]);
		// Pose 0 shows quads 1 and 3. Invert shows the rest, and AddPose and ClearPose add and
		// remove pose 2's quad 0.
		poser.ShowPose(0);
		Assert.Equal(new[] { 1, 3 }, Shown(poser));
		poser.ShowPoseInvert(0);
		Assert.Equal(new[] { 0, 2 }, Shown(poser));
		poser.ShowPose(0);
		poser.AddPose(2);
		Assert.Equal(new[] { 0, 1, 3 }, Shown(poser));
		poser.ClearPose(2);
		Assert.Equal(new[] { 1, 3 }, Shown(poser));
	}

	[Theory]
	[InlineData(true, new[] { 1, 2, 0 })]
	[InlineData(false, new[] { 1, 2, 2 })]
	public void SwitchPoseAndSwitchAnimLoopOrClamp(bool loop, int[] steps)
	{
		MeshPoserNew poser = Poser(new[] { "0", "1", "2" }, "0,9", "1,9", "2,9");
		poser.loopSwitch = loop;
		foreach (int pose in steps)
		{
			poser.SwitchPose();
			Assert.Equal(new[] { pose }, Shown(poser));
		}
		foreach (int pose in steps)
		{
			// SwitchAnim walks the anims "0,9" to "2,9" through the same steps.
			poser.SwitchAnim();
			Assert.Equal(new[] { pose }, Shown(poser));
		}
	}

	[Theory]
	[InlineData(0, 1)]
	[InlineData(1, 1)]
	[InlineData(2, 1)]
	[InlineData(3, 2)]
	public void PlayAnimStepsThroughPosesWithTheirDelays(int mode, int poseAfterASecond)
	{
		MeshPoserNew poser = Poser(new[] { "0", "1", "2" }, "1,5,2,5");
		poser.PlayAnim(0, mode);
		Assert.Equal(new[] { 1 }, Shown(poser));
		Engine.Run(0.6f);
		Assert.Equal(new[] { 2 }, Shown(poser));
		Engine.Run(0.5f);
		Assert.Equal(new[] { poseAfterASecond }, Shown(poser));
	}

	[Fact]
	public void PingPongGoesBackDownWithoutHoldingItsEndsAndKeepsInvert()
	{
		MeshPoserNew poser = Poser(new[] { "0", "1", "2" });
		poser.invert = true;
		// With invert on, the hidden quad is the playing pose. The array holds pose/delay pairs.
		poser.playingArray = new[] { 0, 5, 1, 5, 2, 5 };
		poser.StartCoroutine(poser.NowPlaying(2));
		var hidden = new List<int>();
		// Engine.Run sits in the increment, so the first sample is taken before any time passes.
		for (int step = 0; step < 5; step++, Engine.Run(0.5f))
			hidden.Add(Enumerable.Range(0, 4).Except(Shown(poser)).Single());
		// It turns at 2 without repeating either end.
		Assert.Equal(new[] { 0, 1, 2, 1, 0 }, hidden);
	}

	[Fact]
	public void InspectorTogglesZeroRestoreCheckPlayAndFindSubmeshes()
	{
		MeshPoserNew poser = Poser(new[] { "0", "3" }, "0,5,1,5");
		// refresh hides every quad, and reset shows them all.
		poser.refresh = true;
		Engine.Frame();
		Assert.Empty(Shown(poser));
		poser.reset = true;
		Engine.Frame();
		Assert.Equal(new[] { 0, 1, 2, 3 }, Shown(poser));
		// check with checkpose 1 shows pose "3", so only quad 3.
		poser.checkpose = 1;
		poser.check = true;
		Engine.Frame();
		Assert.Equal(new[] { 3 }, Shown(poser));
		poser.checkit = true;
		Engine.Frame();
		// stopit after checkit leaves pose 0 showing.
		poser.stopit = true;
		Engine.Run(0.7f);
		Assert.Equal(new[] { 0 }, Shown(poser));
		poser.maxSubmeshes = 4;
		poser.submeshes = new int[0];
		// The search finds a submesh start every four vertices, capped by maxSubmeshes: four
		// starts, then two.
		poser.findSubMeshesBySep = true;
		Engine.Frame();
		Assert.Equal(new[] { 0, 4, 8, 12 }, poser.submeshes);
		poser.maxSubmeshes = 2;
		poser.findSubMeshesBySep = true;
		Engine.Frame();
		Assert.Equal(new[] { 0, 4 }, poser.submeshes);
	}

	[Fact]
	public void OldPoserFormatsItsFirstPoseZeroesRestoresAndLogs()
	{
		GameObject go = Obj("Old");
		go.AddComponent<MeshFilter>().sharedMesh = Scene.Quads(2);
		var old = go.AddComponent<MeshPoserold>();
		old.poses = new[] { "3,12,0,-1" };
		Engine.Frame();
		// The first frame rewrites the first pose as "0312", and OnValidate keeps it.
		Assert.Equal("0312", old.poses[0]);
		old.OnValidate();
		Assert.Equal("0312", old.poses[0]);
		old.refresh = true;
		Engine.Frame();
		Assert.Empty(Shown(old));
		old.reset = true;
		Engine.Frame();
		Assert.Equal(new[] { 0, 1 }, Shown(old));
		old.check = true;
		Engine.Frame();
		// check logs the first pose once.
		Assert.Equal(1, Count("0312"));
	}

	[Fact]
	public void SplineFillsItsLineWithTheCurveAndFollowsItsLinks()
	{
		var links = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			links[i] = Obj("Link" + i).transform;
			// Links sit at (0,0,0), (1,0,1), (2,0,0) and (3,0,1).
			links[i].position = new Vector3(i, 0, i % 2);
		}
		GameObject go = Obj("Spline");
		var spline = go.AddComponent<SplineRenderer>();
		spline.lineRenderer = go.AddComponent<LineRenderer>();
		spline.links = links;
		spline.linkMode = true;
		Engine.Frame();
		LineRenderer line = spline.lineRenderer;
		// Link k lands at index 2k, so one curve point sits between neighbours. Point 1 is
		// (0.4375, 0, 0.5625).
		Assert.Equal(7, line.positionCount);
		Assert.Equal(links[1].position, line.GetPosition(2));
		Assert.Equal(links[3].position, line.GetPosition(6));
		Assert.Equal(new Vector3(0.4375f, 0, 0.5625f).ToString(), line.GetPosition(1).ToString());
		spline.OnValidate();
		// OnValidate leaves one position per link.
		Assert.Equal(4, line.positionCount);
		spline.animrefresh = true;
		links[3].position = new Vector3(3, 0, 2);
		// With animrefresh the line follows a moved link. Without it, point 6 keeps (3,0,2).
		Engine.Run(0.1f);
		Assert.Equal(links[3].position, line.GetPosition(6));
		spline.animrefresh = false;
		Engine.Frame();
		links[3].position = Vector3.zero;
		Engine.Run(0.1f);
		Assert.Equal(new Vector3(3, 0, 2), line.GetPosition(6));
	}

	[Fact]
	public void CharacterWaitsThenFollowsTheFilletedPathAtASteadySpeed()
	{
		GameObject track = Obj("Track");
		track.transform.localPosition = new Vector3(0.5f, 0, -2);
		GameObject mover = Obj("Mover");
		mover.transform.SetParent(track.transform, false);
		Transform walker = Obj("Walker").transform;
		var points = new Transform[3];
		// Each row is x, z and the y scale set on that point.
		float[][] at = { new[] { 0f, 0, 0.01f }, new[] { 4f, 0, 1 }, new[] { 4f, 4, 0.01f } };
		for (int i = 0; i < 3; i++)
		{
			points[i] = Obj("Point" + i).transform;
			points[i].position = new Vector3(at[i][0], 0, at[i][1]);
			points[i].localScale = new Vector3(1, at[i][2], 1);
		}
		var move = mover.AddComponent<CharacterMove>();
		move.cible = walker;
		move.passpoints = points;
		Engine.Run(0.4f);
		// The walker waits at the origin for the first 0.4 s.
		Assert.Equal(Vector3.zero, walker.position);
		var steps = new List<float>();
		Vector3 last = walker.position;
		Until(() =>
		{
			steps.Add(Vector3.Distance(last, walker.position));
			last = walker.position;
			return false;
		}, 5);
		// After the first moving frame, each frame's step stays between 0.03 and 0.045.
		Assert.All(steps.Where(s => s > 0).Skip(1), s => Assert.InRange(s, 0.03f, 0.045f));
		Assert.True(Vector3.Distance(new Vector3(4, 0, 3.99f), walker.position) < 0.05f);
		Assert.Equal(2, mover.transform.localPosition.x);
		// The scale must be half of 2.99 + 2.99 + π/2, about 3.775.
		Assert.Equal((2.99f + 2.99f + Mathf.PI / 2) / 2, mover.transform.localScale.x, 2);
	}
}
