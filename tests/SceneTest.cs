using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the stand-in engine with the console captured; a test fails on any logged missing receiver
// or exception.
public abstract class EngineTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter log = new StringWriter();

	protected EngineTest()
	{
		Console.SetOut(log);
		Engine.Reset();
	}

	protected static GameObject Obj(string name, params Type[] components)
	{
		var go = new GameObject(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	protected int Count(string text) => log.ToString().Split('\n').Count(l => l.Contains(text));

	// Runs frames until the condition holds, for at most the given seconds.
	protected bool Until(Func<bool> condition, float seconds)
	{
		for (float end = Time.time + seconds; Time.time < end; Engine.Frame())
			if (condition()) return true;
		return condition();
	}

	// The poses a placeholder mesh shows: pose k is the quad of vertices 4k to 4k+3, shown whole
	// or not at all.
	protected static int[] Shown(MeshFilter filter)
	{
		Vector3[] v = filter.mesh.vertices;
		int[] corners = Enumerable.Range(0, v.Length).Where(i => v[i].sqrMagnitude > 0).ToArray();
		int[] quads = corners.Select(i => i / 4).Distinct().ToArray();
		Assert.Equal(quads.Length * 4, corners.Length);
		return quads;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Assert.DoesNotContain("has no receiver", log.ToString());
		Assert.DoesNotContain("Exception", log.ToString());
	}
}

// Builds the game's scene through play/ and feeds it the start's typed commands.
public abstract class SceneTest : EngineTest
{
	protected Scene scene;

	protected SceneTest()
	{
		scene = Scene.Build();
		Engine.Frame();
	}

	protected void Type(params string[] lines)
	{
		foreach (string line in lines) scene.Command(line);
	}

	protected T Get<T>(string name) => scene.Get<T>(name);

	protected Vector3 Position(string name) => scene.objects[name].transform.position;

	protected void StartGame() => Type("wait 1", "hover Play", "click", "wait 2.5");

	protected Pierre2[] Stones() => GameObject.FindGameObjectsWithTag("Stone").Select(s => s.GetComponent<Pierre2>()).ToArray();

	protected void MouseAt(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		Type(FormattableString.Invariant($"mouse {p.x} {p.y}"));
	}

	protected static Vector3 Lane(int lane) => new Vector3(lane * 0.35f - 0.175f, 0, -7.5f);

	// Aims the loaded stone at a lane, then launches it through the lane manager with the meter
	// value that gives this power.
	protected Pierre2 Launch(int lane, float power)
	{
		MouseAt(Lane(lane));
		Type("wait 0.1");
		Pierre2 stone = Stones().Last();
		var pad = Get<LpadMGMT>("Pad");
		pad.Launch((power - pad.minPow) / pad.throwPow);
		return stone;
	}

	protected int[] Shown(string name) => Shown(Get<MeshFilter>(name));

	protected Color Tile(int cell) => Get<MeshFilter>("Tiles").mesh.colors[cell * 4];
}
