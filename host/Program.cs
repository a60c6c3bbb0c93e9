// The Unity player's part: loads the first scene, runs frames at a fixed step and takes typed commands from standard input.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Player.Start(Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs");
		string line;
		while (!PlayerLoop.quitRequested && (line = Console.ReadLine()) != null)
		{
			try { Player.Execute(line); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		Player.Stop();
		return 0;
	}
}
