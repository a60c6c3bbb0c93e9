/*
 * Plays single levels in this process to check towers, the slaughterhouse upgrades, protesters,
 * drones and UFOs. Level.Start loads a level with optional key and value pairs, Level.Do runs
 * player commands and returns the printed state, and Player.Frames steps small amounts of time for
 * loops that wait on a condition. Live objects are then read through Level.Game, where
 * towerPlacements 0, 1 and 2 are the chicken, pig and cow pads.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using S = ProtesterSpawnPoint.ProtesterSpawnType;

public class TowerTests
{
	/// <summary>
	/// Each read searches the live creeps again and throws if none of that kind is in play.
	/// </summary>
	static Creep Cow => Level.Game.creepsInPlay.First(c => c is CreepCow);
	static Creep Pig => Level.Game.creepsInPlay.First(c => c is CreepPig);

	/// <summary>
	/// Geneto is measured by the cow's extra limbs and every other type by its damage percentage,
	/// so each check compares one number that should grow.
	/// </summary>
	static float Need(DamageTypes type) => type == DamageTypes.Geneto ? Cow.extraLimbs : Cow.GetDamagePercentage(type);

	[Theory]
	[InlineData("CornButton", DamageTypes.Food, 170)]
	[InlineData("WaterButton", DamageTypes.Drink, 160)]
	[InlineData("HormoneButton", DamageTypes.GrowthHormones, 160)]
	[InlineData("AntibioButton", DamageTypes.Antibiotics, 150)]
	[InlineData("GenetoButton", DamageTypes.Geneto, 140)]
	public void L4_ATappedPadBuildsTheTowerPickedForItsCostAndTheTowerActsOnTheCowInRange(string button, DamageTypes type, int left)
	{
		Level.Start();
		// The level starts with $200, so the amounts left give the tower costs: corn 30, water and
		// hormone 40, antibiotics 50, geneto 60.
		Assert.Contains("MurderbuxText: $" + left + "\n", Level.Do("tap CowPad", "click " + button, "wait 2.5", "click StartWaveButton", "wait 5"));
		// The cow walks into range: without the tower each of these would fall or stay.
		float before = Need(type);
		Level.Do("wait 2");
		Assert.True(Need(type) > before, type + " " + before + " -> " + Need(type));
	}

	[Fact]
	public void L5_ATappedTowerIsUpgradedRelocatedAndSoldThroughItsPanel()
	{
		Level.Start();
		// The corn button's hotkey builds as its click does.
		Assert.Contains("MurderbuxText: $170\n", Level.Do("tap CowPad", "key Alpha1"));
		string s = Level.Do("wait 2.5", "tap CowPad");
		// The corn tower's upgrade is priced $60, and before any wave it sells for its full $30.
		Assert.Contains("UpgradeText: $60\n", s);
		Assert.Contains("SellText: +$30\n", s);
		s = Level.Do("click UpgradeButton", "wait 2.5", "tap CowPad");
		// $170 less the $60 upgrade leaves $110, and level 2 shows as the maximum.
		Assert.Contains("MurderbuxText: $110\n", s);
		Assert.Contains("UpgradeText: max\n", s);
		Tower corn = Level.Game.towerPlacements[2].myTower;
		Assert.Equal(2, corn.currentLevel);
		// Halfway over, the tower flies at the arc's height, 5 above the pads; then it lands.
		Level.Do("click RelocateButton", "tap PigPad", "wait 2.8");
		Assert.InRange(corn.transform.position.y, 4.8f, 5.2f);
		Level.Do("wait 1.3");
		Assert.Equal(corn, Level.Game.towerPlacements[1].myTower);
		// Before the first wave a sale gives back all that was paid.
		Assert.Contains("MurderbuxText: $200\n", Level.Do("tap PigPad", "click SellButton", "wait 1.5"));
		// Unity's == treats a destroyed tower as null, so corn == null checks that the sale
		// removed it.
		Assert.True(corn == null && Level.Game.towerPlacements.All(p => p.towerState == TowerState.Empty));
		// A tower still building goes with the level when it restarts.
		Level.Do("tap PigPad", "click CornButton", "click PauseButton", "click RestartLevel", "wait 0.1");
	}

	[Fact]
	public void L7_TheBoughtTruckBringsInTheMeatBlobsAndTheDraggersTheCorpse()
	{
		Level.Start();
		string s = Level.Do("tap SlaughterhouseBuilding", "click Meatmobile", "tap SlaughterhouseBuilding", "click Draggers", "tap SlaughterhouseBuilding");
		// The truck and draggers together use up the whole starting $200, and each now offers a
		// next level at $200.
		Assert.Contains("MurderbuxText: $0\n", s);
		Assert.Contains("MeatmobileText: upgrade / $200\n", s);
		Assert.Contains("DraggersText: upgrade / $200\n", s);
		Level.Do("click StartWaveButton", "wait 13");
		Creep pig = Pig;
		Cow.ApplyDamage(500f, DamageTypes.Regular);
		// The two hits kill both animals, so the cow drops meat blobs and the pig leaves a corpse
		// for the draggers.
		pig.ApplyDamage(100f, DamageTypes.Regular);
		// The chickens are sold for 4 lbs; the pig's corpse brings 4, and the cow's two blobs 10 once the truck is back.
		Assert.Contains("MeatText: 8 / 10 lbs.", Level.Do("wait 8"));
		Assert.True(pig == null && Level.Game.meatBlobs.All(b => !b.gameObject.activeSelf));
		// Two seconds on, the cow's blobs add 10 lbs, taking 8 to 18.
		Assert.Contains("MeatText: 18 / 20 lbs.", Level.Do("wait 2"));
	}

	[Fact]
	public void L10_TheProtesterShutsTheNearestTowerTillChasedOffAndTheDroneTheDearest()
	{
		Level.Start();
		Level.Do("tap ChickenPad", "click CornButton", "tap CowPad", "click HormoneButton", "wait 2.5", "click StartWaveButton", "wait 8", "tap ChickenPad", "click SecurityButton", "wait 5.5");
		Tower corn = Level.Game.towerPlacements[0].myTower, hormone = Level.Game.towerPlacements[2].myTower;
		// The protester holds the corn tower and the drone the hormone tower, worth $40 against
		// corn's $30.
		Assert.Equal((corn, hormone), (Level.Game.protesters[0].myTower, Level.Game.protesterDrones[0].myTower));
		Assert.True(corn.isShutdown);
		// The guard arrives and chases the protester off; the drone stays.
		Level.Do("wait 3");
		Assert.True(!corn.isShutdown && hormone.isShutdown);
	}

	[Fact]
	public void L6_TheGuardChasesTheProtesterOffAndShootsTheDroneDownAndTheProdderSpeedsTheCowOn()
	{
		Level.Start();
		// $200 less $40 for the hormone tower leaves $160, and the prodder plus two guard levels
		// bring it to $100; after the second guard purchase no level is left.
		string s = Level.Do("tap CowPad", "click HormoneButton", "wait 2.5", "tap CowPad", "click ProdderButton", "tap CowPad", "click SecurityButton", "tap CowPad", "click SecurityButton", "tap CowPad");
		Assert.Contains("MurderbuxText: $100\n", s);
		Assert.Contains("SecurityText: max\n", s);
		Level.Do("click StartWaveButton", "wait 8.5");
		Creep cow = Cow;
		// A prodded cow has a speed boost and its immunity brought below 0.5.
		Assert.True(cow.currentspeedBoost() > 0f && cow.immunity < 0.5f, "prodded");
		Level.Do("wait 14.5");
		StatTracker t = StatTracker.instance;
		// By now the guard has run off the protester and downed the drone, so the cow pad's tower
		// is no longer shut down.
		Assert.Equal((1, 1, 1), (t.cowsProdded, t.protestorsRunOff, t.protestorDronesDestroyed));
		Assert.False(Level.Game.towerPlacements[2].myTower.isShutdown);
	}

	[Fact]
	public void L11_WithTheMadScientistAUfoAbductsTheCowAndFlakShootsItDownDroppingTheCow()
	{
		// ActiveHero is stored as the MadScientist enum's int value, and with this hero a UFO is
		// present nine seconds into the wave.
		Level.Start(("ActiveHero", (int)PersistentData.FarmHero.MadScientist));
		Level.Do("click StartWaveButton", "wait 9");
		Creep cow = Cow;
		Ufo ufo = Level.Game.ufos[0];
		Assert.Equal((CreepState.BeingAbducted, ufo), (cow.creepState, cow.targetedBy));
		// Downed with the cow aboard, the UFO drops it to its death: meat on the ground, no cow lost to UFOs.
		Level.Do("tap CowPad", "click FlakButton", "wait 6");
		Assert.True(ufo == null && cow == null);
		// The UFO counts as destroyed while no cow counts as lost to UFOs, and the dropped cow's
		// death leaves meat blobs.
		Assert.Equal((1, 0, true), (StatTracker.instance.ufosDestroyed, Level.Game.numCowsLostToUFOs, Level.Game.meatBlobs.Count > 0));
	}

	[Fact]
	public void SpawnTypesPickTowersByValueCountingAnUpgradeAtItsPriceAndDronesPassOverFlak()
	{
		Level.Start();
		Level.Do("tap ChickenPad", "click CornButton", "tap PigPad", "click FlakButton", "tap CowPad", "click HormoneButton", "wait 2.5");
		ProtesterSpawnPoint p = Level.Game.levelManager.protesterSpawnPoints[0];
		Tower corn = Level.Game.towerPlacements[0].myTower, flak = Level.Game.towerPlacements[1].myTower, hormone = Level.Game.towerPlacements[2].myTower;
		// Corn costs 30 and hormone 40, so flak ranks highest; passing true skips flak and gives
		// hormone, and corn is lowest.
		Assert.Equal((flak, hormone, corn), (p.GetTower(S.HighestValueTower), p.GetTower(S.HighestValueTower, true), p.GetTower(S.LowestValueTower)));
		Level.Do("tap ChickenPad", "click UpgradeButton");
		// The $60 upgrade puts corn's value at 90, above flak, so it is highest either way, and
		// hormone at 40 becomes lowest.
		Assert.Equal((corn, corn, hormone), (p.GetTower(S.HighestValueTower), p.GetTower(S.HighestValueTower, true), p.GetTower(S.LowestValueTower)));
	}

	[Fact]
	public void FlakHitsAUfoOnceAShotAndADownedDroneGivesItsHealthBarBackToThePool()
	{
		Level.Start(("ActiveHero", (int)PersistentData.FarmHero.MadScientist));
		Level.Do("tap CowPad", "click CornButton", "tap PigPad", "click FlakButton", "wait 2.5", "click StartWaveButton", "wait 3");
		// The flak hits the UFO first, a shot taking 1 of its 3; later it downs the drone, whose bar is back in the pool once it has crashed.
		Ufo ufo = Level.Game.ufos[0];
		ProtesterDrone drone = Level.Game.protesterDrones[0];
		// Stepping 0.02 s at a time, capped at 200 frames or 4 s, stops at the first hit, so the
		// health shows exactly one shot's loss.
		for (int i = 0; i < 200 && ufo.health == 3f; i++) Player.Frames(0.02f);
		Assert.Equal(2f, ufo.health);
		// A destroyed drone tests false in Unity, so this runs up to 600 frames, 12 s, until it is
		// gone.
		for (int i = 0; i < 600 && drone; i++) Player.Frames(0.02f);
		// Its health bar must be inactive and reparented under the pool, returned rather than
		// destroyed with the drone.
		Assert.True(!drone.healthOverlay.gameObject.activeSelf && drone.healthOverlay.transform.parent == PoolManager.p.transform);
	}

	[Fact]
	public void AWaterSprayKeepsADuplicatedAnimalTillItsLastBodyLeaves()
	{
		Level.Start();
		Level.Do("tap CowPad", "click WaterButton", "wait 2.5", "click StartWaveButton", "wait 0.1");
		// The cow pad's tower is cast to WaterTower to reach its first level-one spray trigger.
		WaterTowerTrigger spray = ((WaterTower)Level.Game.towerPlacements[2].myTower).lv1Triggers[0];
		Creep cow = Cow;
		cow.DuplicateMesh();
		// Calling the trigger handlers by message sets the order: both bodies enter, then the main
		// one leaves while the duplicate is still inside.
		spray.SendMessage("OnTriggerEnter", cow.mainMesh.collider);
		spray.SendMessage("OnTriggerEnter", cow.dupedMesh.collider);
		spray.SendMessage("OnTriggerExit", cow.mainMesh.collider);
		Assert.Contains(cow, spray.containedCreeps);
		spray.SendMessage("OnTriggerExit", cow.dupedMesh.collider);
		// Only when the last body leaves is the cow dropped from the set.
		Assert.DoesNotContain(cow, spray.containedCreeps);
	}

	[Fact]
	public void ADroneShotDownWhileStillRisingFromItsSpawnFallsToTheGround()
	{
		Level.Start();
		Level.Do("tap ChickenPad", "click FlakButton", "tap CowPad", "click HormoneButton", "wait 2.5", "click StartWaveButton", "wait 2");
		ProtesterDrone drone = Level.Game.protesterDrones[0];
		// Up to 150 frames, 3 s, until the drone starts dying.
		for (int i = 0; i < 150 && drone.state != ProtesterDrone.DroneState.Dying; i++) Player.Frames(0.02f);
		Assert.True(drone.transform.position.y < 7f, "the flak by the spawn hits it as it rises");
		Level.Do("wait 1.5");
		Assert.True(drone == null && StatTracker.instance.protestorDronesDestroyed == 1);
	}

	[Fact]
	public void AGuardUpgradedToLevelTwoSellsAtThatLevelsValue()
	{
		Level.Start();
		// Two guard purchases on the corn tower bring its sell value to $35, read after the wave
		// has started.
		Assert.Contains("SellText: +$35\n", Level.Do("tap CowPad", "click CornButton", "wait 2.5", "tap CowPad", "click SecurityButton", "tap CowPad", "click SecurityButton", "click StartWaveButton", "tap CowPad"));
	}

	[Fact]
	public void AUfoWhoseCowIsLostClaimsTheCowItTurnsTo()
	{
		Level.Start(("ActiveHero", (int)PersistentData.FarmHero.MadScientist));
		Level.Do("click StartWaveButton", "wait 4");
		Ufo ufo = Level.Game.ufos[0];
		// The last creep in play is taken to be the cow just spawned.
		Level.Game.SpawnCreep((int)CreepType.Cow, 2);
		Creep other = Level.Game.creepsInPlay.Last();
		ufo.myCow.ApplyDamage(500f, DamageTypes.Regular);
		Level.Do("wait 0.1");
		// Once its cow dies the UFO has retargeted: it names the new cow, and the new cow names
		// it.
		Assert.Equal((other, ufo), (ufo.myCow, other.targetedBy));
	}
}
