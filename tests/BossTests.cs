using System.Linq;
using Xunit;
using P = FatCatCEO.TargetPreference;

public class BossTests
{
	[Fact]
	public void L12_TheBossEatsAndFattensSleepsTillTheWaterTowerWakesItAndAfterItsLastPhaseExplodesIntoMeat()
	{
		Level.id = "washington_dc_01";
		try { Level.Start(); }
		finally { Level.id = "modesto_ca_01"; }
		FatCatCEO boss = Level.Game.levelManager.bossMan;
		// A water tower by the boss's bed, with a guard against the protester.
		Level.Do("tap ChickenPad", "click WaterButton", "wait 2.5", "tap ChickenPad", "click SecurityButton", "click StartWaveButton", "wait 9");
		Assert.True(boss.isResting);
		Assert.Equal((0, 2, 4, 2.85f), (boss.currentPhase, boss.numAnimalsEatenThisPhase, boss.chickenMeat, boss.GetComponent<UnityEngine.NavMeshAgent>().speed));
		// The tower's hits cut its 20 s sleep short, and its second phase begins.
		Level.Do("wait 5");
		Assert.Equal((false, 1), (boss.isResting, boss.currentPhase));
		Level.Do("click EarlyReleaseButton", "wait 10");
		Assert.False(boss);
		Assert.Equal(10, Level.Game.meatBlobs.Count(b => b.meatValue == 30));
		int meat = Level.Game.meatbux;
		// Collected (the tap's pointer hovers over more than one), each pays its 30 lbs.
		Level.Do("tap meatBlobCEOChicken(Clone)");
		Assert.True(Level.Game.meatbux > meat && (Level.Game.meatbux - meat) % 30 == 0);
	}

	[Fact]
	public void TheBossTakesTheMeatiestAnimalForMostMeatAndTheLeanestForLeastMeat()
	{
		Level.id = "washington_dc_01";
		try { Level.Start(); }
		finally { Level.id = "modesto_ca_01"; }
		FatCatCEO boss = Level.Game.levelManager.bossMan;
		Level.Do("click StartWaveButton", "wait 2.5");
		// All in its reach: a chicken of 2 lbs, a fatter one of 4 behind it, the pig of 4 and the cow of 6.
		boss.bossPhases[0].baseOfOperationsRadius = 99f;
		Creep lean = Level.Game.creepsInPlay.First(c => c is CreepChicken), fat = Level.Game.creepsInPlay.Last(c => c is CreepChicken);
		fat.currentSize = 3f;
		Assert.Equal(new[] { Level.Game.creepsInPlay.First(c => c is CreepCow), fat, lean, lean }, new[] { P.mostMeat, P.mostMeatChicken, P.leastMeat, P.leastMeatChicken }.Select(p =>
		{
			boss.currentPreference = p;
			boss.findTarget();
			return boss.creepTarget.myCreep;
		}));
	}

	[Fact]
	public void TheBossGoesToBedAfterItsMealWhenFollowingAPathOrPausedOnItsWay()
	{
		foreach (bool onPath in new[] { true, false })
		{
			Level.id = "washington_dc_01";
			try { Level.Start(); }
			finally { Level.id = "modesto_ca_01"; }
			FatCatCEO boss = Level.Game.levelManager.bossMan;
			if (onPath) boss.currentMode = FatCatCEO.BossMode.followPath;
			Level.Do("click StartWaveButton");
			for (int i = 0; i < 1000 && !boss.isMovingToSleep; i++) Player.Frames(0.02f);
			if (!onPath) Level.Do("key Escape", "click ResumeButton");
			Level.Do("wait 6");
			Assert.True(boss.isResting, onPath ? "from the path" : "after the pause");
		}
	}
}
