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

	[Fact]
	public void L2_APenStartsTheFirstWaveFreeAndAnEarlyReleasePaysItsShrinkingBonus()
	{
		Level.Start();
		string s = Level.Do("tap ChickenPen");
		Assert.Contains("WaveText: Wave #1/2", s);
		Assert.Contains("MurderbuxText: $200\n", s);
		Assert.Contains("EarlyReleaseReward: +$", Level.Do("wait 13"));
		int bonus = Level.Game.earlyReleaseMurderbux;
		Assert.InRange(bonus, 2, 99);
		s = Level.Do("click EarlyReleaseButton");
		Assert.Contains("WaveText: Wave #2/2", s);
		Assert.Contains("MurderbuxText: $" + (200 + bonus) + "\n", s);
		// After the last wave's last spawn, a tapped pen has no wave to advance to.
		Assert.Contains("WaveText: Wave #2/2", Level.Do("wait 3", "tap CowPen"));
	}

	[Fact]
	public void L3_LivestockFeedAndDrinkByTheGroundAndAreSoldAtTheSlaughterhouse()
	{
		Level.Start();
		Level.Do("click StartWaveButton", "wait 14");
		Creep chicken = Level.Game.creepsInPlay.First(c => c is CreepChicken), pig = Level.Game.creepsInPlay.First(c => c is CreepPig);
		Assert.True(chicken.currentHydration > 3f && pig.currentHydration < 1f, "only the chicken's path crosses water");
		Assert.True(pig.currentSize > chicken.currentSize + 0.2f, "the pig ate in the mud more lately than the chicken on the plains");
		string s = Level.Do("wait 6");
		Assert.Contains("MurderbuxText: $230\n", s);
		Assert.Contains("MeatText: 14 / 20 lbs.", s);
		StatTracker t = StatTracker.instance;
		Assert.Equal((2, 1, 1, 30, 14), (t.chickensSlaughtered, t.pigsSlaughtered, t.cowsSlaughtered, t.murderBuxEarned, t.meatEarned));
	}
}
