/*
 * Checks the menu screens end to end by running the host through Session.Play with typed clicks,
 * keys, waits and settings, then reading the printed screens split on "scene: ". Prefs builds a
 * fresh prefs file holding chosen ints so a run can start mid-progress, and tests that reuse one
 * prefs path across two Play calls check what a later run keeps. The last test instead builds only
 * the persistent data in this process with PlayerLoop and queries it directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// A new prefs file holding these ints.
	internal static string Prefs(params (string key, int value)[] ints)
	{
		// Clearing the in-memory prefs first keeps values from an earlier test out of the new
		// file.
		Session.DropMemoryPrefs();
		PlayerPrefs.filePath = Session.NewPrefs();
		foreach (var (key, value) in ints) PizzaPrefs.SetInt(key, value);
		// The file must be written before the path is returned, because Play hands only the path
		// to a separate process that reads it from disk.
		PizzaPrefs.SaveToDisk();
		return PlayerPrefs.filePath;
	}

	[Fact]
	public void TheTitleReachesTheMapByClicks()
	{
		string[] screens = Session.Play(Session.NewPrefs(), "screen", "click PressToStart", "screen").Split("scene: ");
		Assert.Contains("PressToStart", screens[1]);
		Assert.DoesNotContain("modesto_ca", screens[1]);
		// A new prefs file starts with 2000 gold, no stars and modesto_ca as the only map entry.
		Assert.Contains("label GoldLabel: 2000", screens[2]);
		Assert.Contains("label StarsLabel: 0", screens[2]);
		Assert.Contains("| modesto_ca |", screens[2]);
		Assert.DoesNotContain("roswell_nm", screens[2]);
	}

	[Fact]
	public void EscapeStepsBackToTheTitleAndTheQuitPopupsYesEndsTheGame()
	{
		string[] screens = Session.Play(Session.NewPrefs(), "click PressToStart", "click Upgrades", "key Escape", "screen", "key Escape",
			"screen", "key Escape", "screen", "click NoButton", "key Escape", "click YesButton", "screen").Split("scene: ");
		Assert.Contains("| modesto_ca |", screens[1]);
		Assert.Contains("PressToStart", screens[2]);
		Assert.Contains("label Header: exitGame", screens[3]);
		// Four pieces mean three screens printed: after YesButton the game had ended, so the last
		// screen command produced no scene.
		Assert.Equal(4, screens.Length);
	}

	[Fact]
	public void StarsUnlockLevelsWhosePopupShowsGoalsAndPlaysTheLevel()
	{
		string[] screens = Session.Play(Prefs(("modesto_ca_01Stars", 2), ("woodland_wa_02Stars", 1), ("TutorialFarmUpgrades", 1)),
			"click PressToStart", "click washington_dc", "screen", "click PopupX", "click modesto_ca", "screen", "click LevelButton2", "screen",
			"click PlayButton", "wait 0.1", "screen").Split("scene: ");
		// The stars in prefs open washington_dc's popup while roswell_nm stays off the map.
		Assert.DoesNotContain("roswell_nm", screens[1]);
		Assert.Contains("label LevelName: washington_dc", screens[1]);
		Assert.Contains("LevelButton2", screens[2]);
		Assert.Contains("label LevelName: modesto_ca", screens[3]);
		Assert.Contains("label ShiftName: second_shift", screens[3]);
		Assert.Contains("label StarReq2: 22 meatUnits", screens[3]);
		Assert.Contains("label StarReq3: 22 lbs. and use 8 or fewer towers\n", screens[3]);
		// After PlayButton the output begins with the loaded level's scene name, here the second
		// modesto_ca level.
		Assert.StartsWith("modesto_ca_02\n", screens[4]);
	}

	[Fact]
	public void GoldBuysAHeroThatTheLevelPopupThenPicks()
	{
		string[] screens = Session.Play(Session.NewPrefs(), "click PressToStart", "click FarmHeroes", "click MadScientist", "click Cherub", "screen",
			"click BackToLevels", "click modesto_ca", "click LevelButton1", "click SelectHeroButton", "click Cherub", "click MadScientist", "screen").Split("scene: ");
		// MadScientist cost 1000 of the 2000 gold; Cherub, priced 1500, can't be afforded, so its
		// click buys nothing and gold stays 1000.
		Assert.Contains("label GoldLabel: 1000", screens[1]);
		Assert.Contains("label Cost: purchased", screens[1]);
		Assert.Contains("label Cost: 1500", screens[1]);
		Assert.Contains("label HeroName: madScientist", screens[2]);
		Assert.Contains("label GoldLabel: 1000", screens[2]);
	}

	[Fact]
	public void PowerUpsAreBoughtWithGoldWhileItLasts()
	{
		string screen = Session.Play(Session.NewPrefs(), "click PressToStart", "click Powerups", "click FatBombButton", "click FatBombButton",
			"click FatBombButton", "screen").Split("scene: ")[1];
		// Each fat bomb costs 900: 2000 goes to 1100, then to 200, and the third click fails at
		// 200, leaving a count of 2.
		Assert.Contains("label GoldLabel: 200", screen);
		Assert.Contains("label Count: x2", screen);
		Assert.Contains("label Cost: 900", screen);
	}

	[Fact]
	public void StarsBuyFarmUpgradesInOrderInTheUnlockedCategoriesAndResetRefundsThem()
	{
		string[] screens = Session.Play(Prefs(("Stars", 5), ("modesto_ca_01Stars", 1), ("modesto_ca_02Stars", 1), ("TutorialFarmUpgrades", 1), ("TutorialPowerUps", 1)),
			"click PressToStart", "click Upgrades", "click Kernelizer", "click CheapoFeed", "click CobShooter", "click CornLauncher", "click CobShooter",
			"click PrevCategory", "wait 0.5", "screen", "click ResetUpgrades", "click YesButton", "screen").Split("scene: ");
		// The five purchase clicks leave 1 of the 5 stars, and Antibiotics is absent because its
		// category isn't unlocked by these prefs.
		Assert.Contains("label StarsLabel: 1", screens[1]);
		Assert.Contains("label Title: HiredHand", screens[1]);
		Assert.DoesNotContain("Antibiotics", screens[1]);
		// Confirming the reset refunds every star spent, back to 5.
		Assert.Contains("label StarsLabel: 5", screens[2]);
	}

	[Fact]
	public void SettingsApplyTheWindowAndKeepTheVolumesForTheNextRun()
	{
		string prefs = Session.NewPrefs();
		string first = Session.Play(prefs, "click Settings", "set MusicSlider 0.25", "set FullscreenToggle true", "set ResolutionList 1920x1080", "screen", "click BackHome");
		Assert.Contains("window: 1920x1080 fullscreen", first);
		// A windowed game picks another size and stays windowed.
		string second = Session.Play(prefs, "click Settings", "set ResolutionList 1366x768", "screen");
		Assert.Contains("value MusicSlider: 0.25", second);
		Assert.Contains("window: 1366x768 windowed", second);
	}

	[Fact]
	public void PurchasesAndThePickedHeroLastIntoTheNextRun()
	{
		string prefs = Session.NewPrefs();
		Session.Play(prefs, "click PressToStart", "click FarmHeroes", "click MadScientist", "click BackToLevels", "click modesto_ca", "click LevelButton1",
			"click SelectHeroButton", "click MadScientist", "click Powerups", "click FatBombButton");
		string[] screens = Session.Play(prefs, "click PressToStart", "click modesto_ca", "click LevelButton1", "screen", "click Powerups", "screen").Split("scene: ");
		Assert.Contains("label HeroName: madScientist", screens[1]);
		// The second run still has 100 gold, 2000 less 1000 for MadScientist and 900 for the one
		// fat bomb, which shows as x1.
		Assert.Contains("label GoldLabel: 100", screens[2]);
		Assert.Contains("label Count: x1", screens[2]);
	}

	[Fact]
	public void TheLastLevelIsReachedAndEachCountReadsItsOwnKeys()
	{
		// Every level but the last gets one star, which must leave washington_dc_01 as the last
		// unlocked level.
		Prefs(MenuPrefabs.Levels.SkipLast(1).Select(l => (l + "Stars", 1)).Append(("FUpgrade_ProteinPunch", 1)).Append(("ProtestorsRunOff", 25)).ToArray());
		// Only PersistentData is built here, in this process, so the counts below read the prefs
		// keys rather than screens; the final Reset leaves no game objects for the next test.
		PlayerLoop.Reset();
		PlayerLoop.Build(() => MenuPrefabs.PersistentData());
		Assert.Equal("washington_dc_01", LevelList.instance.getLastUnlockedLevel());
		Assert.Equal(1, PersistentData.HowManyFarmUpgrades());
		Assert.True(AchievementManager.instance.achievements.Single(a => a.myType == AchievementManager.AchievementType.runOffXProtestorsOverall).checkIfConditionsMet());
		PlayerLoop.Reset();
	}
}
