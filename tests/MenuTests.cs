/*
 * Checks the menu at start and its buttons, then Play and Menu. This covers the camera, light,
 * mask, music and background colours, one action per hover, unknown commands and quit, the state a
 * new game starts in, and the state going back to the menu leaves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void MenuComesUpAtStartAndLoopsItsMusic()
	{
		Type("wait 15");
		Assert.Equal(Position("MenuCam"), Camera.main.transform.position);
		Assert.Equal(scene.objects["MenuDir"].transform.rotation, scene.objects["Light"].transform.rotation);
		Assert.Equal(1.2f, Get<Renderer>("Mask").material.GetFloat("_Fade"));
		// Both the menu's animation and its audio are running.
		Assert.True(Get<Animation>("MenuMGMT").isPlaying);
		Assert.True(Get<AudioSource>("MenuMGMT").isPlaying);
		Color[] colors = Get<MenuMGMT>("MenuMGMT").colorSet;
		Material background = Get<Renderer>("Background").sharedMaterial;
		Assert.Equal(colors[2], background.GetColor("_MainCol1"));
		Assert.Equal(colors[3], background.GetColor("_MainCol2"));
		// The music still plays 80 s later, so it loops.
		Type("wait 80");
		Assert.True(Get<AudioSource>("MenuMGMT").isPlaying);
	}

	[Fact]
	public void MenuButtonsShowTheirPoseAndActOncePerHover()
	{
		Type("wait 1", "hover Twitter", "wait 0.1");
		// Hovering the first button shows MenuSign pose 4 as its lowest pose.
		Assert.Equal(new[] { 4 }, Shown("MenuSign").Take(1));
		// Two clicks in one hover open the link once.
		Type("click", "click", "wait 0.5");
		Assert.Equal(1, Count("OpenURL https://twitter.com/examplestudio"));
		Type("mouse 5 5", "mouse a b", "wait 0.1");
		// A malformed command is logged with a "?" prefix.
		Assert.Equal(1, Count("? mouse a b"));
		Assert.Equal(0, Shown("MenuSign")[0]);
		Type("hover Title", "click", "hover Jingle", "click", "wait 1.2");
		Assert.Equal(Position("MenuCam"), Camera.main.transform.position);
		// Title and Jingle neither move the camera nor open another link.
		Assert.Equal(1, Count("OpenURL"));
		Type("hover Quit", "click");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void PlayStartsAGameWithRedOnLaneFive()
	{
		StartGame();
		Assert.Equal(Position("PlayCam"), Camera.main.transform.position);
		Assert.Equal(scene.objects["GameDir"].transform.rotation, scene.objects["Light"].transform.rotation);
		Assert.True(Get<AudioSource>("Game").isPlaying);
		Assert.False(Get<AudioSource>("MenuMGMT").isPlaying);
		Assert.False(Get<Animation>("MenuMGMT").isPlaying);
		// The guys start their idle cycle when a game starts.
		Assert.True(Get<GuysMGMT>("Guys").cycleidle);
		Assert.Equal(new[] { 0 }, Shown("PosterOverlay"));
		Pierre2 stone = Assert.Single(Stones());
		Assert.True(stone.redness);
		// Red's single stone waits at lane 5, x 1.575, on the rack at z -7.5.
		Assert.Equal(new Vector3(1.575f, 0, -7.5f).ToString(), stone.transform.position.ToString());
		Assert.Equal(new Vector2(1, 0.5f), Get<Renderer>("Page").material.mainTextureOffset);
	}

	[Fact]
	public void BackToMenuStopsTheGameAndResetsTheClock()
	{
		StartGame();
		Get<clockbutton>("Clock").playcoucou = false;
		// A counted clock click, then the menu, must zero the units digit and remove every stone.
		Type("hover Clock", "click", "wait 0.5", "hover Menu", "click", "wait 1");
		Assert.Equal(Position("MenuCam"), Camera.main.transform.position);
		Assert.False(Get<AudioSource>("Game").isPlaying);
		Assert.False(Get<GuysMGMT>("Guys").cycleidle);
		Assert.Equal(0, Get<Renderer>("Units").material.mainTextureOffset.y);
		Assert.True(Get<Animation>("MenuMGMT").isPlaying);
		Assert.Empty(Stones());
	}
}
