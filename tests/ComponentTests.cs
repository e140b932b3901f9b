using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class Spy : MonoBehaviour
{
	public List<string> calls = new List<string>();
	void ImOn(int n) => calls.Add("ImOn " + n);
	void ImOff(int n) => calls.Add("ImOff " + n);
	void GoToGame() => calls.Add("GoToGame");
}

public class ComponentTests : EngineTest
{
	/// <summary>
	/// Checks each axis to three decimal places, because offsets reached by adding floats such as
	/// 0.5 + 0.1 are rarely exact.
	/// </summary>
	static void Near(Vector2 expected, Vector2 actual)
	{
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
	}

	[Fact]
	public void EpointSlidesByItsForceThenSnapsBackAndKeepsItsStones()
	{
		GameObject go = Obj("Epoint");
		go.transform.position = new Vector3(0, 0, 2);
		var mover = go.AddComponent<EpointMover>();
		mover.force = 3;
		Engine.Run(0.5f);
		Assert.InRange(go.transform.position.z, 2.1f, 5);
		Engine.Run(1);
		// A second later z must equal 2 exactly, so the mover returns fully to where it started
		// rather than only approaching it.
		Assert.Equal(2, go.transform.position.z);
		// Three loads (one at z 2, two after moving to z 3), then an unload and a cancel, must
		// leave a single entry. It is printed as index 0 with z 3, and nothing is printed for
		// index 1.
		mover.LoadStone(null);
		go.transform.position = new Vector3(0, 0, 3);
		mover.LoadStone(null);
		mover.LoadStone(null);
		mover.UnloadStone();
		mover.CancelStone();
		mover.printarray();
		Assert.Equal(1, Count("zposes index 0 : 3"));
		Assert.Equal(0, Count("zposes index 1 :"));
	}

	[Fact]
	public void MenuButtonTellsItsParentAndActsOncePerHover()
	{
		var spy = Obj("Sign").AddComponent<Spy>();
		GameObject go = Obj("Button");
		go.transform.SetParent(spy.transform);
		var button = go.AddComponent<MenuButton>();
		button.gameMGMT = spy.transform;
		button.actionType = 1;
		button.monNum = 3;
		Engine.Frame();
		// Activate, two Clicks and Deactivate must reach the parent as ImOn 3, GoToGame and ImOff
		// 3. The second Click adds nothing, which is the once-per-hover rule the test is named
		// for.
		foreach (string message in new[] { "Activate", "Click", "Click", "Deactivate" }) button.SendMessage(message);
		Assert.Equal(new[] { "ImOn 3", "GoToGame", "ImOff 3" }, spy.calls);
		button.actionType = 0;
		button.SendMessage("Activate");
		button.SendMessage("Click");
		Assert.Equal(1, Count("No action"));
		button.actionType = 2;
		button.SendMessage("Activate");
		button.SendMessage("Click");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void AtlasClickShowsTheNextCellAndWrapsWithItsSound()
	{
		GameObject go = Obj("Atlas", typeof(AudioSource));
		Renderer rend = Scene.Rend(go);
		go.GetComponent<AudioSource>().clip = AudioClip.Create("tick", 4410, 1, 44100, false);
		var atlas = go.AddComponent<OffsetOnClick>();
		Engine.Frame();
		// Four clicks walk a 2 by 2 grid of half-unit cells, x first and then y, and the fourth
		// click wraps back to (0, 0). The scale of 0.5 on both axes matches that grid.
		foreach (Vector2 cell in new[] { new Vector2(0.5f, 0), new Vector2(0, 0.5f), new Vector2(0.5f, 0.5f), Vector2.zero })
		{
			atlas.Click();
			Near(cell, rend.material.mainTextureOffset);
		}
		Near(new Vector2(0.5f, 0.5f), rend.material.mainTextureScale);
		Assert.True(go.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void TextureOffsetScrollsByAmountsToPointsAndOverTime()
	{
		GameObject go = Obj("Flag");
		Renderer rend = Scene.Rend(go);
		var scroll = go.AddComponent<OffsettextureOnce>();
		scroll.U = 0.25f;
		scroll.V = 0.5f;
		Engine.Frame();
		Near(new Vector2(0.25f, 0.5f), rend.material.mainTextureOffset);
		// Traced values: ScrollAmount(true) adds 0.1 to V, giving 0.6. ScrollToPoint(false) then
		// leaves (0, -0.1), and ZeroOrPoint(true) leaves (0, 0.1).
		scroll.ScrollAmount(true);
		Near(new Vector2(0.25f, 0.6f), rend.material.mainTextureOffset);
		scroll.ScrollToPoint(false);
		Near(new Vector2(0, -0.1f), rend.material.mainTextureOffset);
		scroll.ZeroOrPoint(true);
		Near(new Vector2(0, 0.1f), rend.material.mainTextureOffset);
		scroll.ZeroOrPoint(false);
		scroll.StartCoroutine(scroll.ScrollV(0.5f, 0.3f));
		Engine.Run(0.2f);
		Assert.InRange(rend.material.mainTextureOffset.y, 0.05f, 0.25f);
		Engine.Run(1);
		Near(new Vector2(0.25f, 0.3f), rend.material.mainTextureOffset);
		scroll.ScrollU(0.2f);
		Near(new Vector2(0.45f, 0.3f), rend.material.mainTextureOffset);
		// A second ScrollU(0.2) must land on 0.25 again rather than adding up to 0.65.
		scroll.ScrollU(0.2f);
		Near(new Vector2(0.25f, 0.3f), rend.material.mainTextureOffset);
	}

	[Fact]
	public void CrocoPlayerLeansWithItsBendsAndPlaysItsClips()
	{
		GameObject go = Obj("Croco");
		Animation anim = Scene.Clips(go, 1, "skinpose", "walk", "push", "chomp", "sitpose", "bendL", "bendR", "queue");
		var player = go.AddComponent<CrocoPlayer>();
		Engine.Frame();
		Assert.True(anim["sitpose"].enabled);
		player.lean = 0.5f;
		Engine.Frame();
		Assert.Equal(0.5f, anim["bendR"].normalizedTime, 1);
		Assert.Equal(-0.5f, anim["bendL"].normalizedTime, 1);
		player.playwalk();
		Assert.True(anim["walk"].enabled);
		Assert.False(anim["sitpose"].enabled);
		player.switchanim(1);
		Assert.True(anim["chomp"].enabled);
		Assert.True(anim["bendR"].enabled);
		// Code 13 must bring sitpose back, and the log must contain played anim 6 exactly once.
		player.switchanim(13);
		Assert.True(anim["sitpose"].enabled);
		Assert.Equal(1, Count("played anim 6"));
	}

	[Fact]
	public void CrocoAnimFlagsDriveItsAnimator()
	{
		GameObject go = Obj("Body", typeof(Animator));
		var croco = go.AddComponent<CrocoAnim>();
		var animator = go.GetComponent<Animator>();
		Engine.Frame();
		croco.walk = croco.queueOn = croco.chompOn = true;
		Engine.Frame();
		Assert.Equal((1, true, 2), (animator.GetInteger("myanim"), animator.GetBool("queueB"), animator.GetInteger("chompstate")));
		croco.stop = croco.queueOff = croco.chompOff = true;
		Engine.Frame();
		Assert.Equal((0, false, 0), (animator.GetInteger("myanim"), animator.GetBool("queueB"), animator.GetInteger("chompstate")));
		// The flags were checked only after a frame, but playpush must set myanim to 2 at once.
		croco.playpush();
		Assert.Equal(2, animator.GetInteger("myanim"));
	}

	[Fact]
	public void BirdSwingsOnceAndBalloonsShowTheWinner()
	{
		GameObject bird = Obj("Bird");
		Animation swing = Scene.Clips(bird, 1, "BirdsmallRetard");
		bird.AddComponent<BirdSwinger>();
		GameObject go = Obj("Balloons", typeof(AudioSource));
		Animation anim = Scene.Clips(go, 1, "chute", "chuteshort", "balboucle", "defaultpos");
		var balloons = go.AddComponent<BallonsMatSwitch>();
		balloons.renderers = new[] { Scene.Rend(Obj("Balloon")) };
		balloons.materials = new[] { new Material(), new Material(), new Material() };
		GameObject red = Obj("Red"), blue = Obj("Blue");
		red.SetActive(false);
		blue.SetActive(false);
		var groups = Obj("Groups").AddComponent<BalloonMGMT>();
		groups.ballonsrouges = red.transform;
		groups.ballonsbleus = blue.transform;
		Engine.Frame();
		bird.GetComponent<BirdSwinger>().Swing();
		balloons.PlayP2win(false);
		Assert.True(swing.isPlaying);
		Assert.Same(balloons.materials[1], balloons.renderers[0].sharedMaterial);
		Assert.True(anim["chuteshort"].enabled);
		// After 1.1 s the swing must have stopped by itself, so it plays once. By then the
		// balloons must have moved on to balboucle.
		Engine.Run(1.1f);
		Assert.False(swing.isPlaying);
		Assert.True(anim["balboucle"].enabled);
		balloons.checkmatidx = 2;
		balloons.checkMat = true;
		Engine.Frame();
		Assert.Same(balloons.materials[2], balloons.renderers[0].sharedMaterial);
		balloons.StartCoroutine(balloons.ResetBallons());
		Engine.Frame();
		Assert.False(anim.isPlaying);
		groups.RBalloons();
		Assert.True(red.activeSelf);
		Assert.False(blue.activeSelf);
		groups.BBalloons();
		Assert.True(blue.activeSelf);
	}

	[Fact]
	public void MotionComponentsMoveScrollTurnWiggleFeedAndGo()
	{
		var rail = Obj("Rail").AddComponent<RailATC>();
		rail.go = rail.reverse = true;
		var turned = Obj("Turned").AddComponent<RailATC>();
		turned.go = turned.local = true;
		rail.transform.rotation = turned.transform.rotation = Quaternion.Euler(0, 90, 0);
		var uv = Obj("Belt").AddComponent<ScrollUV>();
		Renderer belt = Scene.Rend(uv.gameObject);
		var spin = Obj("Confetti").AddComponent<confetitreTourne>();
		spin.theRotation = new Vector3(0, 90, 0);
		var wiggle = Obj("Wiggle").AddComponent<wiggleSin>();
		wiggle.amplitude = Vector3.right;
		GameObject axis = Obj("Axis");
		Renderer axisRend = Scene.Rend(axis);
		axis.AddComponent<feedaxis>();
		axis.transform.position = new Vector3(2, 0, 0);
		Obj("Spark").AddComponent<SelfDestroy>().sfDelay = 0.5f;
		Engine.Frame();
		// Index 6 relies on the tag search keeping creation order: Rail, Turned, Belt, Confetti,
		// Wiggle, Axis, then Spark, with no other untagged object among them.
		GameObject spark = GameObject.FindGameObjectsWithTag("Untagged")[6];
		var built = Obj("Built").AddComponent<RailATC>();
		built.go = built.reverse = true;
		Engine.Run(0.98f);
		// Rail and Turned cover 1 unit while Built, added after the earlier frame, covers 0.98, so
		// that frame counted as 0.02 s at 1 unit per second. Turned moves along its local x, which
		// the 90 degree yaw turns into world -z.
		Assert.Equal(-1, rail.transform.position.x, 2);
		Assert.Equal(-0.98f, built.transform.position.x, 2);
		Assert.Equal(-1, turned.transform.position.z, 2);
		// After 1 s the belt offset is 0.2 on both axes and the 90 degree yaw has turned forward
		// onto right. The wiggle sits at sin(1) for an amplitude of 1, and _Prof copies the axis
		// object's x of 2.
		Near(new Vector2(0.2f, 0.2f), belt.material.mainTextureOffset);
		Assert.Equal(Vector3.right.ToString(), spin.transform.forward.ToString());
		Assert.Equal(Mathf.Sin(1), wiggle.transform.position.x, 3);
		Assert.Equal(2, axisRend.sharedMaterial.GetFloat("_Prof"));
		// The 0.5 s self-destroy has passed, and the stubs' == treats destroyed objects as null.
		Assert.True(spark == null);
		rail.go = false;
		rail.resetOriPos = true;
		Engine.Frame();
		Assert.Equal(Vector3.zero, rail.transform.position);
	}

	[Fact]
	public void LookComponentsTurnTheLightColourTilesAndFadeTheCards()
	{
		GameObject light = Obj("Light");
		var main = light.AddComponent<MainLight>();
		main.gameDir = Obj("GameDir").transform;
		main.menuDir = Obj("MenuDir").transform;
		main.gameDir.rotation = Quaternion.Euler(50, 0, 0);
		main.menuDir.rotation = Quaternion.Euler(0, 90, 0);
		GameObject tiles = Obj("Tiles");
		tiles.AddComponent<MeshFilter>().sharedMesh = Scene.Quads(4);
		var tile = tiles.AddComponent<TileColor>();
		var cards = Obj("Cards").AddComponent<CardsMGMT>();
		cards.circlMskObj = Scene.Rend(Obj("Mask")).transform;
		cards.blackFadeObj = Scene.Rend(Obj("Fade")).transform;
		Engine.Frame();
		// The stubs' Quaternion has no Equals of its own, so these checks compare all four floats
		// exactly. The light must therefore copy each direction's rotation, not rebuild it.
		Assert.Equal(main.gameDir.rotation, light.transform.rotation);
		main.MenuDir();
		Assert.Equal(main.menuDir.rotation, light.transform.rotation);
		Color[] Colours() => tiles.GetComponent<MeshFilter>().mesh.colors;
		Assert.All(Colours(), c => Assert.Equal(Color.white, c));
		tile.VColorIndex(2, Color.green);
		// The checks treat each quad as four vertices: quad 2 begins at vertex 8 and quad 3 at
		// vertex 12, while vertex 7, in quad 1, stays white.
		Assert.Equal(new[] { Color.white, Color.green }, new[] { Colours()[7], Colours()[8] });
		tile.VColorChecker(1);
		tile.VColorChecker(2);
		Assert.Equal(new[] { Color.blue, Color.red, Color.green }, new[] { Colours()[0], Colours()[4], Colours()[8] });
		tile.StartCoroutine(tile.VColorPing(3, Color.red, Color.yellow));
		Engine.Run(0.2f);
		Assert.NotEqual(Color.white, Colours()[12]);
		tile.StopPinging();
		tile.VColorFill(Color.white);
		Engine.Run(0.1f);
		Assert.Equal(Color.white, Colours()[12]);
		Material fade = cards.blackFadeObj.GetComponent<Renderer>().material;
		Material mask = cards.circlMskObj.GetComponent<Renderer>().material;
		cards.StartCoroutine(cards.Fade2Black(0.3f));
		cards.StartCoroutine(cards.Msk2Transp(0.3f));
		Engine.Run(0.15f);
		Assert.InRange(fade.color.a, 0.2f, 0.8f);
		Engine.Run(0.3f);
		// Once the fades finish, the black card's alpha is 1 and the mask's _Fade is 1.2; the
		// reverse pair then brings both to 0.
		Assert.Equal((1f, 1.2f), (fade.color.a, mask.GetFloat("_Fade")));
		cards.StartCoroutine(cards.Fade2Transp(0.3f));
		cards.StartCoroutine(cards.Msk2Black(0.3f));
		Engine.Run(0.4f);
		Assert.Equal((0f, 0f), (fade.color.a, mask.GetFloat("_Fade")));
	}
}
