using Xunit;

public class MenuTests
{
	[Fact]
	public void TheTitleReachesTheMapByClicks()
	{
		string[] screens = Session.Play(Session.NewPrefs(), "screen", "click PressToStart", "screen").Split("scene: ");
		Assert.Contains("PressToStart", screens[1]);
		Assert.DoesNotContain("modesto_ca", screens[1]);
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
		Assert.Equal(4, screens.Length);
	}
}
