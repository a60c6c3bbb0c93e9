/*
 * Drives the menus, purchases and menu tutorials either through Session.Play, which runs the host
 * as a separate process and returns its printed screens, or through Run, which starts the game in
 * this process so objects and prefs can be read directly. Output is split on "scene: ", so index 0
 * holds what printed before the first screen command and each later index one screen dump. Prefs
 * files are built by MenuTests.Prefs before either path starts.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuJobsTests
{
	static string Prefs(params (string, int)[] ints) => MenuTests.Prefs(ints);

	// Starts the game in this process and carries out the commands; for what the output can't show.
	static void Run(string prefs, params string[] commands)
	{
		// A null prefs path skips the restart and carries on the session an earlier Run left
		// running, as the purchase test does for its second round.
		if (prefs != null) Session.Start(prefs);
		foreach (string c in commands) Player.Execute(c);
		// Exceptions the player loop caught during the commands fail the test here rather than
		// passing silently.
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void LaunchInitialisesOnceThoughLoadingLandLoadsAgain()
	{
		string output = Session.Play(Session.NewPrefs(), "click PressToStart", "click modesto_ca", "click LevelButton1", "click PlayButton", "wait 0.1");
		// Even after the level load, each of these start-up markers must appear exactly once in
		// the output.
		Assert.Single(Regex.Matches(output, "FirstAwake"));
		Assert.Single(Regex.Matches(output, "FirstStart"));
		Assert.Single(Regex.Matches(output, "onBillerReady:SUCCESS"));
	}

	[Fact]
	public void TheMusicPlayerStepsThroughTheTracksBothWays()
	{
		string[] screens = Session.Play(Session.NewPrefs(), "click Settings", "click RightArrow", "screen", "click LeftArrow", "click LeftArrow", "screen").Split("scene: ");
		// One RightArrow from the start shows track 01, and two LeftArrows from there show track
		// 02.
		Assert.Contains("label TrackName: 01_Modesto_Lvl01_demo02", screens[1]);
		Assert.Contains("label TrackName: 02_Roswell_Lvl01", screens[2]);
	}

	[Fact]
	public void AStatUnlocksAnAchievementThatIsListedFirstAndReportedToSteam()
	{
		Run(Prefs(("Stars", 1), ("ProtestorsRunOff", 25)), "click PressToStart", "click Upgrades", "click Kernelizer");
		Assert.Contains("label Name: Bouncer", Player.Screen());
		Assert.Contains("ACH_BOUNCER", Steamworks.SteamInterface.Stats.Stored);
		Player.Execute("click BackToLevels");
		Player.Execute("click BackHome");
		Player.Execute("click GameCenter");
		// The whole block checks order: Bouncer's entry, with its description and unlocked state,
		// must come directly before FirstShift.
		Assert.Contains("label Name: Bouncer\nlabel Description: BouncerDesc\nlabel Unlocked: unlocked\nlabel Name: FirstShift", Player.Screen());
	}

	[Fact]
	public void TheStatsScreenShowsTheLifetimeFigures()
	{
		string screen = Session.Play(Prefs(("EarnedMurderbux", 345), ("CornTowersBuilt", 2), ("FlakTowersBuilt", 3), ("PigsSlaughtered", 4), ("CowsSlaughtered", 5), ("UFOsDestroyed", 6)),
			"click Stats", "screen");
		Assert.Contains("label MurderbuxEarned: 345", screen);
		// Lifetime figures are sums of separate keys: towers are 2 corn + 3 flak = 5, animals 4
		// pigs + 5 cows = 9.
		Assert.Contains("label TowersBuilt: 5", screen);
		Assert.Contains("label AnimalsSlaughtered: 9", screen);
		Assert.Contains("label UfosDestroyed: 6", screen);
	}

	[Fact]
	public void TheCreditsScroll()
	{
		Run(Prefs(), "click Credits");
		Transform roll = GameObject.Find("CreditsRoll").transform;
		float y = roll.localPosition.y;
		Player.Execute("wait 10");
		// Ten seconds of scrolling raises the roll by 360 units, about 36 per second, within a
		// tolerance of 1.
		Assert.Equal(y + 360f, roll.localPosition.y, 1f);
	}

	[Fact]
	public void PurchasesAnswerUnpaidAndOnlyATestsOwnPurchaseIsGrantedOnRestore()
	{
		Run(Prefs(), "click PressToStart", "click Powerups", "click GoldNugs", "click NuggetsSmall", "click FarmBundle", "click RestorePurchases", "click ClosePremiumMenu");
		// Gold stays at the starting 2000, so none of the clicked purchases paid out.
		Assert.Contains("label GoldLabel: 2000", Player.Screen());
		Unibiller.RecordPurchaseForTest("farmbundle");
		Run(null, "click GoldNugs", "click RestorePurchases", "click ClosePremiumMenu");
		// Restoring grants only the recorded farm bundle: gold rises by 5000 to 7000 and the
		// MetalDetector key is set to 1.
		Assert.Contains("label GoldLabel: 7000", Player.Screen());
		Assert.Equal(1, PizzaPrefs.GetInt("MetalDetector", 0));
	}

	[Fact]
	public void EscapeClosesTheGoldShopAndGoesNoFurtherAndAnotherPageLeavesItToOpenAgain()
	{
		string[] screens = Session.Play(Session.NewPrefs(), "click PressToStart", "click Powerups", "click GoldNugs", "key Escape", "screen", "click GoldNugs", "screen",
			"click Upgrades", "click Powerups", "click GoldNugs", "screen").Split("scene: ");
		// After Escape the powerups page's own buttons are back and the gold shop's close button
		// is gone; clicking GoldNugs again, directly or after visiting Upgrades, reopens it.
		Assert.Contains("BackToLevels | Settings | FarmHeroes | Powerups | Upgrades | DuplicatorButton", screens[1]);
		Assert.DoesNotContain("ClosePremiumMenu", screens[1]);
		Assert.Contains("ClosePremiumMenu", screens[2]);
		Assert.Contains("ClosePremiumMenu", screens[3]);
	}

	[Fact]
	public void MenuTutorialsOpenTheGatedButtonsAsTheirPopupsAndStepsComplete()
	{
		string[] screens = Session.Play(Prefs(("modesto_ca_01Stars", 1), ("modesto_ca_02Stars", 1), ("Stars", 1)),
			"click PressToStart", "wait 0.6", "click OKButton", "wait 0.6", "click Powerups", "screen", "click Upgrades", "click Kernelizer", "click BackToLevels",
			"wait 0.6", "click BackHome", "click CongratsOKButton", "wait 0.6", "click BackHome", "click PressToStart", "click Powerups", "click TempHoldingPenButton",
			"wait 0.6", "click OKButton", "wait 0.6", "screen").Split("scene: ");
		Assert.Contains("label HelpLabel: tutTapUpgrades", screens[1]);
		Assert.DoesNotContain("FatBombButton", screens[1]);
		Assert.Contains("label HelpLabel: tutPressBack", screens[2]);
	}
}
