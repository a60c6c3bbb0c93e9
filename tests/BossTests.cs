using System.Linq;
using Xunit;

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
}
