/*
 * Plays the game through the menu and the typed mouse commands to check its props. These are the
 * speed overlay and its buttons, reset, the exit countdown, crowd timing, clock digits, the guys'
 * idle clips and the queued signs. Each test starts with StartGame, except the one that sets
 * avionvar to 0 first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
	[Fact]
	public void OverlayPopsOutFollowsTheMouseAndPopsBack()
	{
		StartGame();
		Transform overlay = scene.objects["SpeedOverlay"].transform;
		Transform face = scene.objects["SpeedFace"].transform;
		Type("hover Speed", "wait 1.2");
		// After 1.2 s of hover the overlay has popped out to local z 0. Its rest is -1.
		Assert.Equal(0, overlay.localPosition.z, 2);
		Quaternion looking = face.rotation;
		// Moving the mouse half a unit off the button's centre must turn the face.
		MouseAt(Position("Speed") + new Vector3(0.5f, 0, 0.5f));
		Type("wait 0.1");
		Assert.NotEqual(looking, face.rotation);
		Type("mouse 5 5", "wait 0.1");
		// 0.1 s after leaving, the overlay is still between 0 and 0.2 and the back is half faded.
		Assert.InRange(overlay.localPosition.z, 0, 0.2f);
		Assert.InRange(Get<Renderer>("BlackBack").sharedMaterial.color.a, 0.2f, 0.5f);
		Type("wait 0.7");
		Assert.Equal(-1, overlay.localPosition.z);
	}

	[Fact]
	public void OverlayButtonsTearThePosterAndSlowTheMeter()
	{
		StartGame();
		Type("hover Poster", "wait 0.3", "click", "wait 0.5");
		Assert.Equal(new[] { 1 }, Shown("PosterOverlay"));
		var pad = Get<LpadMGMT>("Pad");
		// Three clicks set pad.speed to 1.125, then 0.75, then 1.5. The second click waits until
		// the overlay shows pose 2.
		Type("hover Speed", "wait 0.3", "click", "mouse 5 5", "wait 0.3");
		Assert.Equal(1.125f, pad.speed, 3);
		Type("hover Speed", "wait 0.2");
		Assert.True(Until(() => Shown("SpeedOverlay").Contains(2), 2));
		Type("click", "mouse 5 5", "wait 0.3");
		Assert.Equal(0.75f, pad.speed, 3);
		Type("hover Speed", "wait 0.3", "click", "mouse 5 5", "wait 0.3");
		Assert.Equal(1.5f, pad.speed, 3);
		Type("hover HowTo", "wait 0.3", "click", "wait 0.3");
		// HowTo has no handler, so it logs exactly once.
		Assert.Equal(1, Count("No action for HowTo"));
	}

	[Fact]
	public void ResetClearsTheBoardAndGivesRedTheTurn()
	{
		StartGame();
		Launch(5, 9);
		Type("wait 8");
		Launch(3, 11.5f);
		Type("wait 2", "hover Reset", "click", "wait 1");
		Assert.All(Get<MeshFilter>("Tiles").mesh.colors, c => Assert.Equal(Color.white, c));
		Pierre2 stone = Assert.Single(Stones());
		Assert.True(stone.redness);
		// Red's stone reloads at lane 5: 5 × 0.35 - 0.175 = 1.575.
		Assert.Equal(1.575f, stone.transform.position.x, 3);
		Assert.Equal(Get<CrocoCrawler>("Croco").restpos, Position("CrocoBody"));
		Assert.Equal(-1.9f, Position("Coucou").z, 3);
		Assert.Equal(new Vector2(1, 0.5f), Get<Renderer>("Page").material.mainTextureOffset);
	}

	[Fact]
	public void CountdownRefillsOnASecondCallAndResetCancelsIt()
	{
		StartGame();
		var game = Get<GameMGMT>("Game");
		game.StartCoroutine(game.CountDownExit(3));
		Type("wait 2");
		// The second call, 2 s in, refills the count. At 4 s the camera is still in play, and it
		// only reaches the menu by 7 s.
		game.StartCoroutine(game.CountDownExit(3));
		Type("wait 2");
		Assert.Equal(Position("PlayCam"), Camera.main.transform.position);
		Type("wait 3");
		Assert.Equal(Position("MenuCam"), Camera.main.transform.position);
		Type("mouse 5 5", "wait 0.1", "hover Play", "click", "wait 3");
		game.StartCoroutine(game.CountDownExit(3));
		// A reset during a countdown cancels it, so the camera stays in play for 5 s.
		Type("hover Reset", "click", "wait 5");
		Assert.Equal(Position("PlayCam"), Camera.main.transform.position);
	}

	[Fact]
	public void CrowdFiresOnlyInsideTheMusicWindows()
	{
		StartGame();
		Animation capsule = Get<Animation>("Capsule");
		// The crowd never starts in the first 100 s but starts within the next 8, along with the
		// loudspeaker.
		Assert.False(Until(() => capsule.isPlaying, 100));
		Assert.True(Until(() => capsule.isPlaying, 8));
		Assert.True(Get<Animation>("Loudspeaker").isPlaying);
	}

	[Fact]
	public void ClockCountsClicksOnItsDigits()
	{
		StartGame();
		// Turning off playcoucou makes clicks only count.
		Get<clockbutton>("Clock").playcoucou = false;
		for (int i = 0; i < 10; i++) Type("hover Clock", "click", "wait 0.4");
		Assert.Equal(1f, Get<Renderer>("Units").material.mainTextureOffset.y, 3);
		// After ten clicks the units offset is 1 and the tens offset is 0.1.
		Assert.Equal(0.1f, Get<Renderer>("Tens").material.mainTextureOffset.y, 3);
	}

	[Fact]
	public void GuysLiveTheirIdleLifeInAGame()
	{
		Get<GuysMGMT>("Guys").avionvar = 0;
		StartGame();
		Type("hover Menu", "click", "wait 3", "hover Play", "click", "wait 2.5");
		var seen = new HashSet<string>();
		bool chomped = false, flying = false;
		int planes = 0;
		string[] clips = { "drink", "Gratte", "eat", "klaxonne", "Avion" };
		// The condition always returns false, so this samples a full 120 s and its result is
		// ignored.
		Until(() =>
		{
			foreach (string guy in new[] { "Guy1", "Guy2", "Guy3" })
				foreach (string clip in clips)
					if (Get<Animation>(guy)[clip]?.enabled == true) seen.Add(clip);
			chomped |= scene.objects["ExplosionY"].activeSelf;
			// Counts rising edges of Guy2's Avion clip, so a long flight counts once.
			planes += !flying && Get<Animation>("Guy2")["Avion"].enabled ? 1 : 0;
			flying = Get<Animation>("Guy2")["Avion"].enabled;
			return false;
		}, 120);
		Assert.Equal(1, planes);
		Assert.Contains("drink", seen);
		Assert.Contains("Gratte", seen);
		Assert.Contains("Avion", seen);
		Assert.True(seen.Contains("eat") || seen.Contains("klaxonne"));
		Assert.True(chomped);
	}

	[Fact]
	public void SignsAreShownOneAtATime()
	{
		StartGame();
		Transform guys = scene.objects["Guys"].transform;
		guys.SendMessage("QueueSign", 1);
		// The second sign is queued while the first shows. Pose 9 appears first, then pose 10
		// about 2.5 s later.
		guys.SendMessage("QueueSign", 2);
		Type("wait 0.3");
		Assert.Equal(new[] { 9 }, Shown("Guy1Sign"));
		Type("wait 2.5");
		Assert.Equal(new[] { 10 }, Shown("Guy1Sign"));
	}

	[Fact]
	public void DebugClickStepsThroughAGuysTestAnimations()
	{
		StartGame();
		Get<Guy1Player>("Guy1").debugAnim = true;
		Animation anim = Get<Animation>("Guy1");
		Type("hover Guy1");
		// With debugAnim each click enables the next clip in this order, ShowSign twice.
		foreach (string clip in new[] { "eat", "ShowSign", "ShowSign", "klaxonne", "Defaultpose", "klaxonneloop" })
		{
			Type("click", "wait 0.1");
			Assert.True(anim[clip].enabled);
			Type("wait 0.5");
		}
	}
}
