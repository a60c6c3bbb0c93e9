/*
 * Runs a level of the game inside the test process and checks it through what a player would do
 * and see. Level.Start writes the given ints to a new prefs file, boots a session on it for the
 * scene named by Level.id, sets the birth chances from Level.births and runs one frame. Level.Do
 * then passes text commands such as click, tap, key, hold and wait to Player, asserts that
 * PlayerLoop recorded no exceptions and returns the printed screen. Each fact in LevelTests begins
 * with Level.Start and asserts on that screen text or on fields of GameManager, StatTracker, the
 * prefs and the animals. Level.id and Level.births are static, so the test that changes births
 * puts it back in a finally block.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Plays modesto_ca_01 in this process, as `GAME_SCENE=modesto_ca_01 dotnet run --project host` does, so a test can also hold keys and
// look at the scene.
public static class Level
{
	// Starts the level on a new prefs file holding these ints (its tutorial skipped, unless they say otherwise), and runs a frame;
	// returns what `screen` prints.
	public static string Start(params (string key, int value)[] prefs)
	{
		// Called on both sides of the writes: here so the new file starts without values kept in
		// memory from an earlier level, and again after SaveToDisk so that Session.Start reads the
		// ints back from the file.
		Session.DropMemoryPrefs();
		PlayerPrefs.filePath = Session.NewPrefs();
		// The skip flag is prepended, so it is written first, and a caller's entry for the same
		// key, such as ("modesto_ca_01Skip", 0), is written after it and wins.
		foreach ((string key, int value) in prefs.Prepend(("modesto_ca_01Skip", 1))) PizzaPrefs.SetInt(key, value);
		PizzaPrefs.SaveToDisk();
		Session.DropMemoryPrefs();
		// GAME_SCENE is set only around Session.Start, which picks the scene from it as the host
		// does, and is cleared right after so nothing later in the process sees it.
		Environment.SetEnvironmentVariable("GAME_SCENE", id);
		Session.Start(PlayerPrefs.filePath);
		Environment.SetEnvironmentVariable("GAME_SCENE", null);
		// Set after Session.Start, so it overrides whatever the session loaded; all three fields
		// get the same one-element array holding births.
		PersistentData.data.chanceBabyChicken = PersistentData.data.chanceBabyPig = PersistentData.data.chanceBabyCow = new[] { births };
		// One wait of 0.02 s, the same step the tests pass to Player.Frames, is the single frame
		// promised above.
		return Do("wait 0.02");
	}

	// The level played: the first, unless a test sets another.
	public static string id = "modesto_ca_01";

	// The chance that a pen's last animal is born pregnant: none, so that a level's figures come out the same each run.
	public static float births;

	// Types the commands and returns what `screen` prints after them; the game must have thrown nothing.
	public static string Do(params string[] commands)
	{
		// Commands run one after another; the exception check comes only after the last, so a
		// throw in an early command fails the test here, not at that command.
		foreach (string c in commands) Player.Execute(c);
		// The failure message lists each recorded exception on its own line.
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
		// The trailing "\n" in the expected text pins the whole value, so "$2000" would not match
		// "$200\n".
		string s = Level.Start();
		Assert.Contains("MurderbuxText: $200\n", s);
		Assert.Contains("WaveText: Place your towers...", s);
		// startBuildings are compared in their list order: the first pen holds 2 animals, the
		// other two hold 1 each.
		Assert.Equal(new[] { 2, 1, 1 }, Level.Game.levelManager.startBuildings.Select(b => b.creepsCurrInPen.Count));
	}

	[Fact]
	public void L2_APenStartsTheFirstWaveFreeAndAnEarlyReleasePaysItsShrinkingBonus()
	{
		Level.Start();
		string s = Level.Do("tap ChickenPen");
		Assert.Contains("WaveText: Wave #1/2", s);
		// Still $200 after the tap, so starting the first wave from a pen costs nothing.
		Assert.Contains("MurderbuxText: $200\n", s);
		Assert.Contains("EarlyReleaseReward: +$", Level.Do("wait 13"));
		int bonus = Level.Game.earlyReleaseMurderbux;
		// The bonus shrinks over time, so only a range is checked rather than an exact amount.
		Assert.InRange(bonus, 2, 99);
		s = Level.Do("click EarlyReleaseButton");
		Assert.Contains("WaveText: Wave #2/2", s);
		// The release pays the bonus just read, e.g. a bonus of 40 must show "$240\n".
		Assert.Contains("MurderbuxText: $" + (200 + bonus) + "\n", s);
		// After the last wave's last spawn, a tapped pen has no wave to advance to and no bonus to pay.
		Level.Do("wait 3");
		int money = Level.Game.murderbux;
		Assert.Contains("WaveText: Wave #2/2", Level.Do("tap CowPen"));
		// Murderbux is compared before and after the tap, so any payment from a pen with no next
		// wave fails.
		Assert.Equal(money, Level.Game.murderbux);
	}

	[Fact]
	public void L3_LivestockFeedAndDrinkByTheGroundAndAreSoldAtTheSlaughterhouse()
	{
		Level.Start();
		Level.Do("click StartWaveButton", "wait 14");
		Creep chicken = Level.Game.creepsInPlay.First(c => c is CreepChicken), pig = Level.Game.creepsInPlay.First(c => c is CreepPig);
		// Hydration above 3 for the chicken against below 1 for the pig tells the two paths apart
		// at the same moment of the wave.
		Assert.True(chicken.currentHydration > 3f && pig.currentHydration < 1f, "only the chicken's path crosses water");
		Assert.True(pig.currentSize > chicken.currentSize + 0.2f, "the pig ate in the mud more lately than the chicken on the plains");
		string s = Level.Do("wait 6");
		// $230 is the starting 200 plus the 30 murderbux earned below, and the 14 lbs match
		// meatEarned.
		Assert.Contains("MurderbuxText: $230\n", s);
		Assert.Contains("MeatText: 14 / 20 lbs.", s);
		StatTracker t = StatTracker.instance;
		Assert.Equal((2, 1, 1, 30, 14), (t.chickensSlaughtered, t.pigsSlaughtered, t.cowsSlaughtered, t.murderBuxEarned, t.meatEarned));
	}

	[Fact]
	public void L14_TheLevelEndsWithStarsAndGoldSavedAndNextGoesToTheMap()
	{
		// Gold starts at 0, so PlayerValues.getGold afterwards equals only what this level paid.
		Level.Start(("MetalDetector", 1), ("Gold", 0));
		Level.Do("click StartWaveButton", "wait 19");
		Assert.Equal(GameState.BetweenWaves, Level.Game.gameState);
		Level.Do("wait 3.5");
		// After 19 s the first wave is over; 3.5 s later the final wave has been announced while
		// the state is still BetweenWaves.
		Assert.True(Level.Game.showedFinalWave && Level.Game.gameState == GameState.BetweenWaves, "the final wave is announced before it starts");
		string s = Level.Do("wait 25");
		Assert.Contains("MeatCollected: 28\n", s);
		Assert.Contains("LivestockLost: 0\n", s);
		// 28 lbs with none lost is three stars, worth 30 gold the first time, plus 260 murderbux / 100; doubled, and doubled again.
		Assert.Contains("GoldEarned: 128\n", s);
		// 128 traced: 30 + 260 / 100 = 32 (the integer division drops the 60), doubled to 64 and
		// again to 128; the star count is checked both per level and in total.
		Assert.Equal((3, 3, 128), (LevelList.getStars("modesto_ca_01"), PlayerValues.getStars(), PlayerValues.getGold()));
		// Only active buttons are kept, and in gameOverButtons order, so an extra or reordered
		// button fails.
		Assert.Equal(new[] { "ReplayButton", "NextButton", "ExitToMenu" }, Level.Game.uiManager.gameOverButtons.Where(b => b.activeInHierarchy).Select(b => b.name));
		Assert.Contains("scene: TitleScreen_01", Level.Do("click NextButton", "wait 0.1"));
		// Next leaves the title screen focused on the following level, modesto_ca_02.
		Assert.Equal("modesto_ca_02", LoadScreen.levelToFocusOn);
	}

	[Fact]
	public void L15_PauseSpeedSettingsRestartAndExitToTheMap()
	{
		Level.Start();
		// Starting at 1x, five clicks cycle 2x, 4x, .5x, 1x and back to 2x, so the last speed
		// chosen is 2x.
		foreach (string speed in new[] { "2x", "4x", ".5x", "1x", "2x" }) Assert.Contains("SpeedText: " + speed + "\n", Level.Do("click SpeedButton"));
		string s = Level.Do("key Escape");
		Assert.Contains("StarReq1: 10 meatUnits", s);
		Assert.Contains("ResumeButton", s);
		// Paused at 2x, Time.timeScale reads 0.25, not 0.
		Assert.Equal(0.25f, Time.timeScale);
		s = Level.Do("click SettingsButton", "set MusicSlider 0.3");
		Assert.Contains("SettingsXOut", s);
		// The default of 1 differs from 0.3, so the assertion fails if the slider never wrote
		// MusicVolume.
		Assert.Equal(0.3f, PizzaPrefs.GetFloat("MusicVolume", 1f));
		Assert.DoesNotContain("ResumeButton", s);
		Assert.Contains("ResumeButton", Level.Do("click SettingsXOut"));
		Assert.DoesNotContain("ResumeButton", Level.Do("click ResumeButton"));
		// Resume brings back the 2x chosen before the pause.
		Assert.Equal(2f, Time.timeScale);
		s = Level.Do("click StartWaveButton", "wait 2", "click PauseButton", "click RestartLevel", "wait 0.1");
		Assert.Contains("WaveText: Place your towers...", s);
		// A restart resets Time.timeScale to 1 even though 2x was chosen.
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("scene: TitleScreen_01", Level.Do("click PauseButton", "click ExitToMenu", "wait 0.1"));
		// Leaving through the pause menu keeps the map focused on the level just played.
		Assert.Equal("modesto_ca_01", LoadScreen.levelToFocusOn);
	}

	// Whether the overlay is where the game camera sees point, on the UI camera.
	static bool Over(OverlayElement o, Vector3 point)
	{
		// Both points end up in screen pixels: the world point through the game camera, the
		// overlay's own position through the UI camera.
		Vector3 a = Level.Game.gameCamera.WorldToScreenPoint(point), b = UICamera.mainCamera.WorldToScreenPoint(o.transform.position);
		// Each axis may be off by less than half a pixel.
		return Mathf.Abs(a.x - b.x) < 0.5f && Mathf.Abs(a.y - b.y) < 0.5f;
	}

	[Fact]
	public void L19_OverlaysFollowTheirObjectsAndReturnToThePool()
	{
		Level.Start();
		Level.Do("click StartWaveButton", "wait 3");
		Creep cow = Level.Game.creepsInPlay.First(c => c is CreepCow);
		CreepHealthOverlay bars = cow.myHealthOverlay;
		Vector3 was = bars.transform.position;
		// Panning with D moves the camera, so an overlay that follows its object must change its
		// position.
		Level.Do("key D 0.5", "wait 1");
		Assert.NotEqual(was, bars.transform.position);
		Assert.True(Over(bars, cow.healthOverlayPosition.position));
		StartBuilding pen = Level.Game.levelManager.startBuildings[0];
		// The slaughterhouse overlay is checked against the world origin.
		Assert.True(Over(pen.myOverlay, pen.overlayTextPos.position) && Over(Level.Game.levelManager.slaughterhouse.overlay, Vector3.zero));
		// Buying Draggers shows a popup with the 100 cost, after the colour code printed before
		// it.
		Assert.Contains("murderbuxPopup(Clone): [FF0000]-100[FFFFFF]", Level.Do("tap SlaughterhouseBuilding", "click Draggers"));
		Assert.DoesNotContain("murderbuxPopup", Level.Do("wait 15"));
		// By now the cow is gone (compared with null, as Unity objects are after Destroy), and its
		// bars are deactivated and parented under the pool.
		Assert.True(!bars.gameObject.activeSelf && bars.transform.parent == PoolManager.p.transform && cow == null);
		// What went back to the pool is no longer ticked, and what came out again is listed once.
		var listed = OverlayManager.m.overlayElements;
		// Distinct().Count() equal to Count means no overlay is listed twice.
		Assert.True(!listed.Contains(bars) && listed.Distinct().Count() == listed.Count);
	}

	[Fact]
	public void L18_HoldingSpaceShowsTheBarsAndTheCountsOnThePaths()
	{
		Level.Start();
		Level.Do("click StartWaveButton", "wait 5");
		// The wait after the hold gives a frame in which Space is seen held.
		string s = Level.Do("hold Space", "wait 0.1");
		// On each path: the animals on it out of this wave's; at the slaughterhouse, the cow's meat now and at its potential.
		foreach (string count in new[] { "PenCount: 2/2", "PenCount: 1/1", "SlaughterhouseCount: 6/6" }) Assert.Contains(count, s);
		// Split gives one more piece than there are separators, so 4 labels make 5 pieces: one
		// label per animal in play.
		Assert.Equal(4, s.Split("SizeLabel: ").Length - 1);
		s = Level.Do("release");
		Assert.DoesNotContain("PenCount", s);
		Assert.DoesNotContain("SizeLabel", s);
	}

	/// <summary>
	/// The first animal of type T in creepsInPlay order.
	/// </summary>
	static Creep Animal<T>() where T : Creep => Level.Game.creepsInPlay.First(c => c is T);

	// Blows the animal up, and waits for its meat blobs to land.
	static void Explode(Creep c)
	{
		// 500 damage makes the animal explode, whereas the 100 used in L8 leaves a corpse.
		c.ApplyDamage(500f, DamageTypes.Regular);
		Level.Do("wait 1");
	}

	[Fact]
	public void L8_CorpsesRotIntoCloudsAndExplosionsIntoBlobsCollectedByHoverTapAndTheSlaughterhouse()
	{
		Level.Start();
		Level.Do("click StartWaveButton", "wait 5");
		Creep corpse = Animal<CreepChicken>();
		corpse.ApplyDamage(100f, DamageTypes.Regular);
		Explode(Level.Game.creepsInPlay.Last(c => c is CreepChicken));
		// The corpse is dead, but neither the kill nor the explosion has changed murderbux from
		// 200 or meatbux from 0.
		Assert.Equal((CreepState.Dead, 0, 0), (corpse.creepState, Level.Game.murderbux - 200, Level.Game.meatbux));
		// Moving the pointer over the first blob for a frame is enough to collect it.
		Input.mousePosition = Camera.main.WorldToScreenPoint(Level.Game.meatBlobs[0].transform.position);
		Level.Do("wait 0.1");
		Assert.Empty(Level.Game.meatBlobs);
		Explode(Animal<CreepCow>());
		Level.Do("tap meatBlobCow(Clone)");
		Creep pig = Animal<CreepPig>();
		while (pig.transform.position.x > 4.8f) Player.Frames(0.02f);
		// The loop above steps frames until the pig is at x 4.8 or less, so its blobs land where
		// the slaughterhouse takes them in.
		Explode(pig);
		// Each blob, collected, pays 5 lbs and $5; the explosions themselves pay nothing.
		Assert.Equal((0, Level.Game.meatbux, 0, 4), (Level.Game.meatBlobs.Count, Level.Game.murderbux - 200, Level.Game.meatbux % 5, Level.Game.livestockLost));
		Assert.InRange(Level.Game.meatbux, 15, 40);
		StatTracker t = StatTracker.instance;
		Assert.Equal((1, 1, 1, 0), (t.chickensExploded, t.cowsExploded, t.pigsExploded, t.chickensSlaughtered));
		Assert.False(GameObject.Find("deathCloud(Clone)"));
		Level.Do("wait 20");
		// After 20 s the corpse has rotted into a cloud but still exists; 5 s more and it is gone.
		Assert.True(GameObject.Find("deathCloud(Clone)") && corpse);
		Level.Do("wait 5");
		Assert.False(corpse);
	}

	[Fact]
	public void L9_APensLastAnimalGivesBirthAndTheBabyFlipsBackOntoThePath()
	{
		// births is 1 only while Start copies it into the birth chances, and the finally puts 0
		// back even if Start throws.
		Level.births = 1f;
		try { Level.Start(); }
		finally { Level.births = 0f; }
		Level.Do("click StartWaveButton");
		Creep baby = null;
		// At most 900 frames of 0.02 s, 18 s of game time, to wait for a newborn flipping out.
		for (int i = 0; i < 900 && baby == null; i++)
		{
			Player.Frames(0.02f);
			baby = Level.Game.creepsInPlay.FirstOrDefault(c => c.creepState == CreepState.FlippingOut);
		}
		Assert.True(baby != null && GameManager.birthThisRound && baby.currentSize == 0.5f, "a baby is born");
		Level.Do("wait 2.3");
		Assert.NotEqual(CreepState.FlippingOut, baby.creepState);
		Level.Do("wait 2");
		Assert.Equal(CreepState.WalkingOnPath, baby.creepState);
		// Assert.Equal goes through Vector3.Equals, which compares each float exactly, not the
		// tolerant ==, so the baby must sit exactly on its spline point.
		Assert.Equal(baby.myPath.splines[0].GetPositionOnSpline(baby.pointOnSpline), baby.transform.position);
	}

	[Fact]
	public void ABabyBornOnItsPathsSecondSplineIsPutOnThatSpline()
	{
		Level.Start();
		Level.Do("click StartWaveButton", "wait 3");
		// The pig's path made of the cow's spline, then its own, on which the pig walks.
		Creep pig = Animal<CreepPig>();
		// Index 0 is now the cow's spline and index 1 the pig's own, so a baby put on the first
		// spline would be caught.
		pig.myPath.splines = new[] { Level.Game.levelManager.paths[2].mySpline, pig.myPath.mySpline };
		pig.currSpline = 1;
		pig.GiveBirth();
		// The baby is taken as the last entry of creepsInPlay right after GiveBirth.
		Creep baby = Level.Game.creepsInPlay.Last();
		Level.Do("wait 4.5");
		// The baby must stand on spline 1, the pig's own, at its pointOnSpline.
		Assert.Equal((CreepState.WalkingOnPath, pig.myPath.mySpline.GetPositionOnSpline(baby.pointOnSpline)), (baby.creepState, baby.transform.position));
	}

	[Fact]
	public void AnAnimalKilledOnItsPathDiesThere()
	{
		Level.Start();
		Level.Do("click StartWaveButton", "wait 3");
		Creep cow = Animal<CreepCow>();
		// instaKill is set while the cow walks its path, and one short wait must be enough for it
		// to be Dead.
		cow.instaKill = true;
		Level.Do("wait 0.1");
		Assert.Equal(CreepState.Dead, cow.creepState);
	}

	[Fact]
	public void APenWithoutAWaypointAndACherubsWaveWithNoSpawnsLetTheWavesRun()
	{
		Level.Start(("ActiveHero", (int)PersistentData.FarmHero.Cherub));
		CreepWave empty = new CreepWave { spawns = new System.Collections.Generic.List<CreepSpawn>() };
		// Readied on a background thread, so an empty wave that never finishes fails the 5 s Join
		// instead of blocking the run, and the stuck thread does not keep the process alive.
		System.Threading.Thread readying = new System.Threading.Thread(empty.PreInit) { IsBackground = true };
		readying.Start();
		Assert.True(readying.Join(5000), "an empty wave is readied");
		// The third pen loses its waypoint before the wave starts, and the wave text must still
		// advance.
		Level.Game.levelManager.startBuildings[2].myWaypoint = null;
		Assert.Contains("WaveText: Wave #1/2", Level.Do("click StartWaveButton", "wait 3"));
	}

	[Fact]
	public void SizeClassFiveIsPaidAndLabelledXlAndAnXlBodyPulses()
	{
		Level.Start(("ActiveHero", (int)PersistentData.FarmHero.CaptainBulk));
		Level.Do("click StartWaveButton", "wait 1.5");
		Creep c = Animal<CreepCow>();
		c.currentSize = c.currentMaxSize = 5.5f;
		// Size 5.5 falls in class 5: the meat reward and its potential are both 24 and the
		// potential murderbux is 48, twice the meat.
		Assert.Equal((5, 24, 24, 48, "5.5 XL"), (c.GetStepAmount(), c.GetMeatReward(), c.GetPotentialMeatReward(), c.GetPotentialMurderbuxReward(), c.GetSizeText()));
		c = Animal<CreepPig>();
		c.currentSize = 4.5f;
		Level.Do("wait 0.1");
		// The mutations sit as far up as the blend weight (0 to 100) goes.
		Assert.InRange(c.mainMesh.topMutation.transform.localPosition.y, 0.6f, 0.85f);
	}

	[Fact]
	public void AnAnimalCloseBehindAnotherWalksAtHalfItsSpeed()
	{
		Level.Start();
		Level.Do("click StartWaveButton", "wait 2.1");
		Creep front = Animal<CreepChicken>(), back = Level.Game.creepsInPlay.Last(c => c is CreepChicken);
		// The back chicken is put 1/32 of the spline behind the front one.
		back.PutOnPath(front.myPath, front.pointOnSpline - 1f / 32f);
		// Exact float equality: the back chicken's speed must be the front's times slowdownPerc.
		Assert.Equal(front.GetSpeed() * back.slowdownPerc, back.GetSpeed());
	}

	[Fact]
	public void TheCrewsTwoManCarryPaysForTheCorpseOnceAndAThirstyCorpseIsLostOnce()
	{
		Level.Start();
		// The Draggers cost 100 here, as the popup in L19 shows, before the pig is killed.
		Level.Do("click StartWaveButton", "tap SlaughterhouseBuilding", "click Draggers", "wait 8.5");
		Creep pig = Animal<CreepPig>();
		pig.currentHydration = 0f;
		// With hydration at 0 the corpse is both lost and dragged in; each must be counted once.
		pig.ApplyDamage(100f, DamageTypes.Regular);
		Level.Do("wait 15");
		Assert.Equal((1, 1, 14, 130), (Level.Game.livestockLost, StatTracker.instance.pigsDraggedIn, Level.Game.meatbux, Level.Game.murderbux));
	}

	[Fact]
	public void TheSpeedButtonWhilePausedLeavesThePlayersSpeedForTheResume()
	{
		Level.Start();
		// The speed click while paused is not checked alone; only that resuming gives 2x.
		Level.Do("click SpeedButton", "click PauseButton", "click SpeedButton", "click ResumeButton");
		Assert.Equal(2f, Time.timeScale);
	}
}
