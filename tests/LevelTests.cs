using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Plays Level_01 in this process, as `GAME_SCENE=Level_01 dotnet run --project host` does, so a test can also hold keys and
// look at the scene.
public static class Level
{
	// Starts the level on a new prefs file holding these ints, and runs a frame; returns what `screen` prints.
	public static string Start(params (string key, int value)[] prefs)
	{
		Session.DropMemoryPrefs();
		PlayerPrefs.filePath = Session.NewPrefs();
		foreach ((string key, int value) in prefs) PizzaPrefs.SetInt(key, value);
		PizzaPrefs.SaveToDisk();
		Session.DropMemoryPrefs();
		Environment.SetEnvironmentVariable("GAME_SCENE", "Level_01");
		Player.Start(PlayerPrefs.filePath);
		Environment.SetEnvironmentVariable("GAME_SCENE", null);
		return Do("wait 0.02");
	}

	// Types the commands and returns what `screen` prints after them; the game must have thrown nothing.
	public static string Do(params string[] commands)
	{
		foreach (string c in commands) Player.Execute(c);
		Assert.True(PlayerLoop.exceptions.Count == 0, "the game threw:\n" + string.Join("\n", PlayerLoop.exceptions));
		return Player.Screen();
	}

	public static GameManager Game => GameManager.instance;
}

public class LevelTests
{
	[Fact]
	public void L1_TheLevelStartsWithItsMurderbuxFullPensAndThePlacingText()
	{
		string s = Level.Start();
		Assert.Contains("MurderbuxText: $200\n", s);
		Assert.Contains("WaveText: Place your towers...", s);
		Assert.Equal(new[] { 2, 1, 1 }, Level.Game.levelManager.startBuildings.Select(b => b.creepsCurrInPen.Count));
	}
}
