// The start: loads the game's scene, then runs the frame loop on the commands typed on standard input.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scene scene = Scene.Build();
		Engine.Frame();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) scene.Command(line);
	}
}
