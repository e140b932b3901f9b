// The game's scene, built in code as the engine would load it, and the typed commands that feed it.
// Art and sound are blank placeholders: meshes of plain vertices, animation clips of fixed length, silent clips.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Builds the whole scene from code before any frame runs. It keeps every object by name and turns
/// each typed command into input, a frame or a run of frames.
/// </summary>
public class Scene
{
	/// <summary>
	/// Filled by Obj in creation order. An object made later under the same name replaces the
	/// earlier entry, so hover and Get reach only the last one. Hover, Get and the lookup of
	/// "Mouse" in Make all rely on names being unique.
	/// </summary>
	public readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	/// <summary>
	/// An unknown name throws KeyNotFoundException, because the dictionary indexer is used rather
	/// than TryGetValue.
	/// </summary>
	public T Get<T>(string name) => objects[name].GetComponent<T>();

	/// <summary>
	/// Reset comes first and clears the engine's object list, coroutines, pending destroys, frame
	/// count, time and input. A second Build therefore starts again at frame zero. Reset also
	/// leaves the engine unloaded, so no Awake runs until the first Engine.Frame after Build.
	/// </summary>
	public static Scene Build()
	{
		Engine.Reset();
		var scene = new Scene();
		scene.Make();
		return scene;
	}

	public void Command(string line)
	{
		// Splitting with RemoveEmptyEntries lets repeated spaces separate words. A blank line
		// gives no words and is ignored without the "?" echo.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// "mouse 320 240" sets the pointer to (320, 240, 0) and runs no frame. A wrong word count
		// or an unparsable number fails this test and falls through the chain to the "?" echo.
		if (w[0] == "mouse" && w.Length == 3 && Number(w[1], out float x) && Number(w[2], out float y)) Input.mousePosition = new Vector3(x, y, 0);
		else if (w[0] == "hover" && w.Length == 2 && objects.ContainsKey(w[1]))
			Input.mousePosition = Camera.main.WorldToScreenPoint(objects[w[1]].transform.position);
		else if (w[0] == "click") Frame(Engine.Click);
		else if (w[0] == "key" && w.Length == 2) Frame(() => Engine.Key(w[1]));
		else if (w[0] == "wait" && w.Length == 2 && Number(w[1], out float seconds)) Engine.Run(seconds);
		else Console.WriteLine("? " + line);
	}

	/// <summary>
	/// The press is set before the frame runs, so that frame's Update sees it. Engine.Frame clears
	/// click and key at its end, so a press lasts exactly one frame. "click" has no word-count
	/// check, so extra words are ignored. "wait 2" with the default step of 0.02 runs frames until
	/// time reaches 2.00, which is 100 frames.
	/// </summary>
	static void Frame(Action press)
	{
		press();
		Engine.Frame();
	}

	/// <summary>
	/// Invariant culture makes "1.5" parse the same under any system locale. NumberStyles.Float
	/// accepts a sign, a decimal point and an exponent.
	/// </summary>
	static bool Number(string s, out float f) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);

	/// <summary>
	/// The object is parented with worldPositionStays false and then given a localPosition, so x, y
	/// and z are relative to the parent; a null parent makes them world coordinates. Components are
	/// added in the order given.
	/// </summary>
	GameObject Obj(string name, GameObject parent, float x, float y, float z, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		foreach (Type t in components) go.AddComponent(t);
		objects[name] = go;
		return go;
	}

	/// <summary>
	/// Each renderer gets its own material named after its object. Setting sharedMaterial.color on
	/// one object, as BlackBack and the stones do, therefore changes no other object.
	/// </summary>
	public static Renderer Rend(GameObject go)
	{
		var r = go.AddComponent<Renderer>();
		r.sharedMaterial = new Material { name = go.name };
		return r;
	}

	/// <summary>
	/// Only the size is set; the collider's center stays at its default.
	/// </summary>
	static void Box(GameObject go, float x, float y, float z) => go.AddComponent<BoxCollider>().size = new Vector3(x, y, z);

	/// <summary>
	/// An existing Animation is reused, so repeated calls on one object append to a single
	/// component. The menu gets three clips this way: 3.2, 10 and 0.2 seconds long. All names
	/// passed in one call share the same length.
	/// </summary>
	public static Animation Clips(GameObject go, float length, params string[] names)
	{
		Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (string n in names) anim.AddClip(new AnimationClip { name = n, length = length }, n);
		return anim;
	}

	/// <summary>
	/// Each quad takes four vertices. Vertex i sits at (i % 2, 1, i / 4), so x alternates between 0
	/// and 1 and integer division puts quad number i / 4 on z. For count 2 there are 8 vertices,
	/// and vertex 5 lies at (1, 1, 1). The mesh has vertices only, no triangles.
	/// </summary>
	public static Mesh Quads(int count)
	{
		var verts = new Vector3[count * 4];
		for (int i = 0; i < verts.Length; i++) verts[i] = new Vector3(i % 2, 1, i / 4);
		return new Mesh { vertices = verts };
	}

	/// <summary>
	/// Makes one quad per pose. submeshes[i] holds the first vertex index of quad i and poses[i] is
	/// its number as text. For 4 poses this gives 0, 4, 8, 12 and "0" to "3". The anims strings are
	/// stored unchanged.
	/// </summary>
	static MeshPoserNew Poser(GameObject go, int poses, params string[] anims)
	{
		go.AddComponent<MeshFilter>().sharedMesh = Quads(poses);
		var poser = go.AddComponent<MeshPoserNew>();
		poser.submeshes = new int[poses];
		poser.poses = new string[poses];
		for (int i = 0; i < poses; i++)
		{
			poser.submeshes[i] = i * 4;
			poser.poses[i] = i.ToString();
		}
		poser.anims = anims;
		return poser;
	}

	/// <summary>
	/// Creates a stereo clip at 44100 samples per second, with the sample count truncated from
	/// seconds * 44100. For 93 seconds that is 4,101,300 samples.
	/// </summary>
	static AudioClip Silence(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 2, 44100, false);

	/// <summary>
	/// All references between scripts are assigned as plain fields right after AddComponent.
	/// Because the engine is still unloaded, every field is in place before any Awake or Start
	/// reads it.
	/// </summary>
	void Make()
	{
		// The MainCamera tag is what lets Camera.main find this object for the hover command.
		// Euler(90, 0, 0) turns the camera's forward axis from +z to -y, so it looks straight
		// down.
		GameObject cam = Obj("Camera", null, 1.5f, 19, -4, typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		// PlayCam and MenuCam carry no components; only their transforms are handed to the game
		// script at the end. The menu side sits 100 units further along x, like MenuDir and the
		// MenuMGMT object.
		GameObject playCam = Obj("PlayCam", null, 1.5f, 19, -4);
		GameObject menuCam = Obj("MenuCam", null, 101.5f, 19, -4);

		GameObject light = Obj("Light", null, 0, 10, 0);
		var mainLight = light.AddComponent<MainLight>();
		mainLight.gameDir = Obj("GameDir", null, 0, 10, 0).transform;
		mainLight.gameDir.rotation = Quaternion.Euler(50, -30, 0);
		mainLight.menuDir = Obj("MenuDir", null, 100, 10, 0).transform;
		mainLight.menuDir.rotation = Quaternion.Euler(30, 160, 0);

		GameObject cards = Obj("Cards", null, 1.5f, 10, -4);
		var cardsMgmt = cards.AddComponent<CardsMGMT>();
		cardsMgmt.circlMskObj = Rend(Obj("Mask", cards, 0, 0, 0)).transform;
		cardsMgmt.blackFadeObj = Rend(Obj("Fade", cards, 0, 0, 0)).transform;

		// Two 93-second silent clips (menumusic here, music on Game) stand in for the soundtracks.
		GameObject menu = Obj("MenuMGMT", null, 100, 0, 0, typeof(AudioSource));
		menu.GetComponent<AudioSource>().clip = Silence("menumusic", 93);
		Clips(menu, 3.2f, "titreintro");
		Clips(menu, 10f, "boucle");
		Clips(menu, 0.2f, "freeze");
		var menuMgmt = menu.AddComponent<MenuMGMT>();
		menuMgmt.sil1 = Obj("Sil1", menu, -4, 0, 4).transform;
		menuMgmt.sil2 = Obj("Sil2", menu, 0, 0, 4).transform;
		menuMgmt.sil3 = Obj("Sil3", menu, 4, 0, 4).transform;
		menuMgmt.BGPlane1 = Rend(Obj("Background", menu, 0, -1, 0)).transform;
		menuMgmt.colorSet = new[] { new Color(1, 0.5f, 0.2f), new Color(1, 0.8f, 0.3f), new Color(0.2f, 0.6f, 1), new Color(0.4f, 0.9f, 1), new Color(0.9f, 0.3f, 0.6f), new Color(1, 0.6f, 0.8f) };
		GameObject menuSign = Obj("MenuSign", menu, 0, 0, 3);
		Poser(menuSign, 8);
		var menuButtonScripts = new List<MenuButton2>();
		// The button's actionType comes from its index in this array, so reordering the names
		// changes each button's action. The buttons sit 2 units apart on x, from -6 to 6, relative
		// to the sign. showPoseNum runs from 1 to 7, which stays inside the sign's 8 poses (0 to
		// 7).
		string[] menuButtons = { "Title", "Play", "Quit", "Twitter", "Music", "Studio", "Jingle" };
		for (int i = 0; i < menuButtons.Length; i++)
		{
			GameObject b = Obj(menuButtons[i], menuSign, -6 + 2 * i, 0, -8, typeof(AudioSource));
			Box(b, 1.5f, 0.2f, 1.5f);
			var button = b.AddComponent<MenuButton2>();
			menuButtonScripts.Add(button);
			button.actionType = (byte)i;
			button.showPoseNum = i + 1;
			button.withdefaultpose = true;
		}

		GameObject sono = Obj("Sono", null, 7, 0, 2, typeof(AudioSource));
		GameObject speaker = Obj("Loudspeaker", sono, 0, 0, 0);
		Clips(speaker, 0.3f, "hpmove");
		speaker.AddComponent<PlayOnceAnim>();
		GameObject capsule = Obj("Capsule", sono, 0, 0, 1);
		Clips(capsule, 0.5f, "Capsulemove");
		var blaster = sono.AddComponent<sonoBlaster>();
		blaster.hP = speaker.transform;
		blaster.capsule = capsule.transform;

		// The Mouse object is not kept in a variable. Make finds it again through objects["Mouse"]
		// when wiring the game script.
		Obj("Mouse", null, 0, 0, 0).AddComponent<MouseMGMT>().sono = sono.transform;

		GameObject chevalet = Obj("Chevalet", null, -1.5f, 0, -8, typeof(AudioSource));
		var board = chevalet.AddComponent<PBoardMGMT>();
		board.page = Page("Page", chevalet);
		board.souspage = Page("UnderPage", chevalet);
		board.pagehold = Rend(Obj("PageHold", chevalet, 0, -0.1f, 0)).transform;

		GameObject balloons = Obj("Balloons", null, 1.5f, 3, 1.5f, typeof(AudioSource));
		Clips(balloons, 2, "chute", "chuteshort", "balboucle", "defaultpos");
		var balloonSwitch = balloons.AddComponent<BallonsMatSwitch>();
		balloonSwitch.renderers = new[] { Rend(Obj("Balloon1", balloons, -1, 0, 0)), Rend(Obj("Balloon2", balloons, 1, 0, 0)) };
		balloonSwitch.materials = new[] { new Material { name = "red" }, new Material { name = "blue" }, new Material { name = "tie" } };

		GameObject confetti = Obj("Confetti", null, 1.5f, 2, 1.5f, typeof(confetitreTourne));
		confetti.GetComponent<confetitreTourne>().theRotation = new Vector3(0, 90, 0);
		// Confetti and the three explosions start inactive. The engine wakes only active objects
		// on the first frame and wakes these only when they are activated.
		confetti.SetActive(false);
		GameObject explosionR = Obj("ExplosionR", null, 0, 0, 0);
		GameObject explosionB = Obj("ExplosionB", null, 0, 0, 0);
		GameObject explosionY = Obj("ExplosionY", null, 0, 0, 0);
		explosionR.SetActive(false);
		explosionB.SetActive(false);
		explosionY.SetActive(false);

		GameObject shine = Obj("Shine", null, 0, 0, 0, typeof(SelfDestroy));
		Rend(shine);
		// Engine.Asset takes Shine and its children out of the engine's scene list, so Shine
		// itself never gets Awake or Update. Only its transform is handed to the grid script. It
		// still stays in this class's dictionary.
		Engine.Asset(shine);

		GameObject croco = Obj("Croco", null, 0, 0, 0, typeof(AudioSource));
		GameObject crocoBody = Obj("CrocoBody", croco, -1.35f, 0, 5.2f, typeof(Animator), typeof(CrocoAnim));
		GameObject crocoHead = Obj("CrocoHead", crocoBody, 0, 0.1f, 0.4f);

		GameObject guys = Obj("Guys", null, 0, 0, 0);
		// The guys stand at x 5.5 in a row, 3 apart on z (-7, -4, -1). Each has its own clip
		// names, all 1 second long.
		GameObject guy1 = Guy("Guy1", guys, -7, typeof(Guy1Player), "ShowSign", "eat", "klaxonne", "klaxonneshort", "klaxonneloop", "Defaultpose");
		GameObject guy2 = Guy("Guy2", guys, -4, typeof(Guy2Player), "DodoPose", "Avion", "Gratte", "Drapeau", "DrapeauLoop", "Drapeaudouble", "DrapeaudoubleLoop");
		GameObject guy3 = Guy("Guy3", guys, -1, typeof(Guy3Player), "drink", "showsign", "showsignsmll");
		GameObject guy1Sign = Obj("Guy1Sign", guy1, 0, 0.5f, 0.6f);
		Poser(guy1Sign, 13);
		GameObject guy3Sign = Obj("Guy3Sign", guy3, 0, 0.5f, 0.6f);
		Poser(guy3Sign, 24);
		GameObject flag = Obj("Guy2Flag", guy2, 0, 0.5f, 0.6f);
		Rend(flag);
		flag.AddComponent<OffsettextureOnce>().scrollAmountV = 0.5f;
		var guysMgmt = guys.AddComponent<GuysMGMT>();
		guysMgmt.guy1 = guy1;
		guysMgmt.guy2 = guy2;
		guysMgmt.guy3 = guy3;
		guysMgmt.panneauGuy1 = guy1Sign.transform;
		guysMgmt.panneauGuy3 = guy3Sign.transform;
		guysMgmt.guy2Drapeau = flag.transform;
		guysMgmt.croco = croco.transform;

		GameObject grid = Obj("Grid", null, 0, 0, 0, typeof(AudioSource));
		GameObject tiles = Obj("Tiles", grid, 0, 0, 0);
		// Tiles and Pad share layer 8.
		tiles.layer = 8;
		var tileBox = tiles.AddComponent<BoxCollider>();
		// With center 1.575 and size 3.15, the collider spans 0 to 3.15 on x and z. That equals
		// the 81 quads below as a 9 by 9 grid of blockSize 0.35, since 9 * 0.35 = 3.15.
		tileBox.center = new Vector3(1.575f, 0, 1.575f);
		tileBox.size = new Vector3(3.15f, 0.02f, 3.15f);
		tiles.AddComponent<MeshFilter>().sharedMesh = Quads(81);
		tiles.AddComponent<TileColor>();
		var gridScript = grid.AddComponent<GameArrayGizmo>();
		gridScript.blockSize = 0.35f;
		gridScript.tileObj = tiles.transform;
		gridScript.shineObj = shine.transform;
		gridScript.crocoObj = croco.transform;
		gridScript.guysObj = guys.transform;
		gridScript.explosionR = explosionR.transform;
		gridScript.explosionB = explosionB.transform;
		gridScript.Confetti = confetti.transform;
		gridScript.ballonMNGR = balloons.transform;
		gridScript.chevalet = chevalet.transform;

		var crawler = croco.AddComponent<CrocoCrawler>();
		// restpos equals CrocoBody's local position (-1.35, 0, 5.2). turnpos and waitpos keep the
		// same y and step along x, then along z.
		crawler.restpos = new Vector3(-1.35f, 0, 5.2f);
		crawler.turnpos = new Vector3(-0.25f, 0, 5.2f);
		crawler.waitpos = new Vector3(-0.25f, 0, 3.6f);
		crawler.fillet = 0.3f;
		crawler.grid = grid.transform;
		crawler.guysObj = guys.transform;
		crawler.slideObj = crocoBody.transform;
		crawler.explosionY = explosionY.transform;
		crawler.headbone = crocoHead.transform;
		crawler.eatclampLeft = 2.9f;
		crawler.eatclampRight = 4f;

		GameObject house = Obj("Coucou", null, 0, 0, -1.9f, typeof(AudioSource));
		GameObject perch = Obj("Perch", house, 0, 0.3f, 0);
		GameObject bird = Obj("Bird", house, 0, 0.3f, 0);
		GameObject birdBody = Obj("BirdBody", bird, 0, 0, 0);
		Clips(birdBody, 0.5f, "BirdsmallRetard");
		birdBody.AddComponent<BirdSwinger>();
		var coucou = house.AddComponent<CoucouFlasher>();
		coucou.bird = bird.transform;
		coucou.birdObj = birdBody.transform;
		coucou.perche = perch.transform;
		coucou.grid = grid.transform;

		GameObject clock = Obj("Clock", null, -1.5f, 0, -4, typeof(AudioSource));
		Box(clock, 1, 0.2f, 1);
		Clips(clock, 0.3f, "button-updown");
		var clockButton = clock.AddComponent<clockbutton>();
		clockButton.coucouMGMT = house.transform;
		clockButton.dizaine = Rend(Obj("Tens", clock, -0.2f, 0.1f, 0)).transform;
		clockButton.unite = Rend(Obj("Units", clock, 0.2f, 0.1f, 0)).transform;
		clockButton.scrollSpeed = 0.3f;
		clockButton.scrollAmount = 0.1f;
		clockButton.playcoucou = true;

		GameObject pad = Obj("Pad", null, 1.575f, 0, -7.5f, typeof(AudioSource));
		pad.layer = 8;
		// A box 3.15 wide centered at Pad's x of 1.575 spans 0 to 3.15 on x, the same width as the
		// tile grid. defaultStonePos lies on Pad's own z of -7.5.
		Box(pad, 3.15f, 0.1f, 1.5f);
		Rend(pad);
		var lpad = pad.AddComponent<LpadMGMT>();
		lpad.pierreRouge = Stone("RedStone", true);
		lpad.pierreBleue = Stone("BlueStone", false);
		lpad.grid = grid.transform;
		lpad.coucou = house.transform;
		lpad.LpadObj = pad;
		lpad.defaultStonePos = new Vector3(2.25f, 0, -7.5f);

		GameObject back = Obj("BlackBack", null, 1.5f, 9, -4);
		// The color is black with alpha 0.
		Rend(back).sharedMaterial.color = new Color(0, 0, 0, 0);
		string[] overlays = { "Speed", "Poster", "HowTo", "Reset", "Menu" };
		var overlayObjs = new GameObject[overlays.Length];
		var overlayScripts = new List<ShowOL>();
		for (int i = 0; i < overlays.Length; i++)
		{
			// The five overlay buttons sit 3 apart on z, from -12 to 0. As with the menu buttons,
			// actionType is the index in the overlays array.
			GameObject b = Obj(overlays[i], null, -3.5f, 0, -12 + 3 * i, typeof(AudioSource));
			Box(b, 1.5f, 0.2f, 1.5f);
			GameObject over = overlayObjs[i] = Obj(overlays[i] + "Overlay", b, 0, 0.5f, -1);
			over.AddComponent<LookAtDirection>().pivoteur = Obj(overlays[i] + "Face", over, 0, 0, 0).transform;
			var show = b.AddComponent<ShowOL>();
			overlayScripts.Add(show);
			show.OLobj = over.transform;
			show.laneMNGR = pad.transform;
			show.actionType = (byte)i;
			show.blackBackObj = back.transform;
		}
		// overlayObjs[0] belongs to Speed and overlayObjs[1] to Poster, so reordering the overlays
		// array moves these poser settings and the dogPoster reference onto other overlays.
		Poser(overlayObjs[0], 4, "0,3,1,3", "1,2,2,2", "2,1,3,1");
		Poser(overlayObjs[1], 4).loopSwitch = false;

		GameObject game = Obj("Game", null, 0, 0, 0, typeof(AudioSource));
		game.GetComponent<AudioSource>().clip = Silence("music", 290);
		// Game sits at the origin with default rotation, and reparenting uses worldPositionStays
		// false. The managers' local positions are therefore also their world positions, as before
		// the move.
		foreach (GameObject manager in new[] { grid, croco, guys, house, pad }) manager.transform.SetParent(game.transform, false);
		// The menu buttons and overlay buttons are made before Game exists, so their game
		// reference is filled in only here.
		foreach (MenuButton2 button in menuButtonScripts) button.gameMGMT = game.transform;
		foreach (ShowOL show in overlayScripts) show.gameMNGR = game.transform;
		var gm = game.AddComponent<GameMGMT>();
		gm.mouseMNGR = objects["Mouse"].transform;
		gm.menuMNGR = menu.transform;
		gm.guysMNGR = guys.transform;
		gm.crocoMNGR = croco.transform;
		gm.chevalet = chevalet.transform;
		gm.launchPad = pad.transform;
		gm.cards = cards.transform;
		gm.compteur = clock.transform;
		gm.sono = sono.transform;
		gm.dogPoster = overlayObjs[1].transform;
		gm.menuCampos = menuCam.transform;
		gm.playCampos = playCam.transform;
		gm.mainLight = light.transform;
	}

	/// <summary>
	/// The page sits 0.1 above the stand and has a 0.8-second pageturn clip with PlayOnceAnim,
	/// which replays it from the start on each call.
	/// </summary>
	Transform Page(string name, GameObject chevalet)
	{
		GameObject page = Obj(name, chevalet, 0, 0.1f, 0);
		Rend(page);
		Clips(page, 0.8f, "pageturn");
		page.AddComponent<PlayOnceAnim>();
		return page.transform;
	}

	/// <summary>
	/// Every guy gets an AudioSource, a 1 by 0.5 by 1 box and its clips before its own player
	/// script is added last.
	/// </summary>
	GameObject Guy(string name, GameObject guys, float z, Type player, params string[] clips)
	{
		GameObject guy = Obj(name, guys, 5.5f, 0, z, typeof(AudioSource));
		Box(guy, 1, 0.5f, 1);
		Clips(guy, 1, clips);
		guy.AddComponent(player);
		return guy;
	}

	/// <summary>
	/// Each stone is tagged "Stone" and placed on layer 2, Unity's Ignore Raycast layer, with a
	/// sphere radius of 0.15. Its material is red or blue to match the redness flag. Engine.Asset
	/// then takes it out of the scene list, so only its transform is handed to the pad script.
	/// </summary>
	Transform Stone(string name, bool red)
	{
		GameObject stone = Obj(name, null, 0, 0, -7.5f, typeof(SphereCollider), typeof(AudioSource));
		stone.tag = "Stone";
		stone.layer = 2;
		stone.GetComponent<SphereCollider>().radius = 0.15f;
		Rend(stone).sharedMaterial.color = red ? Color.red : Color.blue;
		var pierre = stone.AddComponent<Pierre2>();
		pierre.redness = red;
		pierre.murZ = 4.1f;
		Engine.Asset(stone);
		return stone.transform;
	}
}
