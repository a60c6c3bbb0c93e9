using System.Linq;
using Xunit;

public class PowerupTests
{
	[Fact]
	public void L13_PowerupsAreConfirmedPaidFromTheCountOrInGoldAndAct()
	{
		Level.Start(("Gold", 2000), ("MurderBuxBagsOwned", 1), ("PensOwned", 1));
		// Before the first wave only the meat barrel and the bag are allowed.
		string s = Level.Do("click PowerupsButton", "click FatBombButton", "tap PlainsField");
		Assert.Contains("HelperLabel: powerUpNotAllowed", s);
		Assert.Contains("PowerupCost: -900\n", s);
		s = Level.Do("click FatBombButton", "click GimmeBuxButton", "click GimmeBuxButton", "click PowerupsButton", "click GimmeMeatButton", "click GimmeMeatButton");
		Assert.Contains("MurderbuxText: $300\n", s);
		Assert.Contains("MeatText: 50 / ", s);
		Assert.Equal((0, 1625), (PizzaPrefs.GetInt("MurderBuxBagsOwned", 9), PlayerValues.getGold()));
		// The pen, placed by their path (a later tap far from any path is ignored), catches the chickens on it and lets them out; the tapped cow is doubled; the bomb fattens the chickens.
		Level.Do("click StartWaveButton", "wait 2.5", "click PowerupsButton", "click PenButton", "tap PlainsField", "tap UfoSpawn", "click PenButton", "wait 4");
		Creep[] chickens = Level.Game.creepsInPlay.Where(c => c is CreepChicken).ToArray();
		Assert.All(chickens, c => Assert.Equal(CreepState.InOuterPen, c.creepState));
		Level.Do("click PowerupsButton", "click DuplicatorButton", "tap Cow(Clone)", "click DuplicatorButton");
		Assert.True(Level.Game.creepsInPlay.First(c => c is CreepCow).hasDuplicate);
		Level.Do("wait 10");
		Assert.All(chickens, c => Assert.Equal(CreepState.WalkingOnPath, c.creepState));
		Level.Do("click PowerupsButton", "click FatBombButton", "tap PlainsField", "click FatBombButton", "wait 1");
		Assert.All(chickens, c => Assert.Equal(4f, c.currentSize));
		Assert.Equal((0, 575), (PizzaPrefs.GetInt("PensOwned", 9), PlayerValues.getGold()));
	}
}
