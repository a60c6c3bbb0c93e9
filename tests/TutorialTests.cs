using UnityEngine;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void L16_TheFirstLevelsTutorialGatesActionsUntilItsStepsCompleteAndTheReplayPromptSkipsIt()
	{
		Assert.Contains("Description: tutWelcome\n", Level.Start(("modesto_ca_01Skip", 0)));
		// While a step runs, only its own action is allowed, in slowed time; the popup's OK completes the first.
		string s = Level.Do("tap ChickenPen", "click OKButton", "wait 0.1", "click SpeedButton");
		Assert.Contains("HelperLabel: tutTapPad", s);
		Assert.Contains("WaveText: Place your towers...", s);
		Assert.Contains("SpeedText: 1x", s);
		HelperArrow arrow = LevelTutorials.instance.threeDArrow;
		Assert.True(arrow.gameObject.activeSelf && Time.timeScale == 0.25f);
		s = Level.Do("tap ChickenPad", "wait 0.1", "click EarlyReleaseButton", "wait 0.1");
		Assert.Contains("WaveText: Wave #1/2", s);
		Assert.Contains("OKLabel: GO", s);
		Assert.False(arrow.gameObject.activeSelf);
		Level.Do("click OKButton");
		Assert.Equal(4, LevelTutorials.instance.activeTutorialIndex);
		// A restart offers to skip the tutorial; yes skips it.
		Assert.Contains("Body: wouldYouLikeToSkipTutorial", Level.Do("click PauseButton", "click RestartLevel", "wait 0.1"));
		Assert.Contains("WaveText: Wave #1/2", Level.Do("click YesButton", "tap ChickenPen"));
		Assert.Null(LevelTutorials.instance);
	}

	[Fact]
	public void AStepIgnoringTheCameraBoundsLeavesThemOffWhenTheLastStepIgnoresThemToo()
	{
		Level.Start(("modesto_ca_01Skip", 0));
		LevelTutorials.Tutorial[] steps = LevelTutorials.instance.tutorials;
		steps[2].cameraIgnoresBounds = steps[3].cameraIgnoresBounds = true;
		steps[3].startTrigger = LevelTutorials.TutorialTriggers.previousTutorialFinished;
		Transform pivot = Level.Game.gameCamera.GetComponent<GameCamera>().pivot;
		Level.Do("click OKButton", "wait 0.1", "tap ChickenPad", "wait 0.1", "key D 2", "click EarlyReleaseButton", "wait 0.1");
		Assert.True(pivot.position.x > 50f, "panned past the bound at x = 50");
	}
}
