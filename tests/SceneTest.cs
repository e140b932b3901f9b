using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the game's scene through play/ and feeds it typed commands; a test fails on any logged
// missing receiver or exception.
public abstract class SceneTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter log = new StringWriter();
	protected Scene scene;

	protected SceneTest()
	{
		Console.SetOut(log);
		scene = Scene.Build();
		Engine.Frame();
	}

	protected void Type(params string[] lines)
	{
		foreach (string line in lines) scene.Command(line);
	}

	protected T Get<T>(string name) => scene.Get<T>(name);

	public void Dispose()
	{
		Console.SetOut(console);
		Assert.DoesNotContain("has no receiver", log.ToString());
		Assert.DoesNotContain("Exception", log.ToString());
	}
}
