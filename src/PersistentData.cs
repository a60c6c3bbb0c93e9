/*
 * Holds game-wide tuning values in one scene-surviving component and turns saved flags into
 * gameplay multipliers. Awake publishes the instance through the static data field, keeps the
 * object across scene loads, builds a lookup of level goals keyed by level id from the serialized
 * list, and restores the saved hero. Every upgrade property rereads its PizzaPrefs flag on each
 * access, so nothing is cached and a purchase shows on the next read. Static members such as
 * GetTotalStars and activeHero depend on Awake having run first.
 */
using UnityEngine;

using System;
using System.Xml.Serialization;
using System.Collections.Generic;


public class PersistentData : MonoBehaviour
{
	/// <summary>
	/// Edited in the inspector; Unity can serialize this list because LevelGoalPair is marked
	/// Serializable, while the dictionary below is not serialized and is rebuilt from it.
	/// </summary>
	public List<LevelGoalPair> levels;

	/// <summary>
	/// Stays null until Awake fills it, so GetLevelGoals called earlier throws.
	/// </summary>
	Dictionary<string, LevelGoals> levelGoals;

	/// <summary>
	/// Heroes are saved as their integer under the ActiveHero key, so member order is the stored
	/// format; None is 0, the default read when nothing is saved, and reordering would change which
	/// hero a saved number loads.
	/// </summary>
	public enum FarmHero {
		None,
		MadScientist,
		Cherub,
		DrillSarge,
		DoctorDoogie,
		CaptainBulk,
		ElectroWoman,
	}
	
	void Awake()
	{

		// Assigned first so static accessors can reach data during the rest of start-up.
		data = this;
		PlayerValues.getGold();
		
		this.name = "PersistentData";
		// Keeps this object when scenes change, so the static reference and the values stay valid
		// across levels.
		DontDestroyOnLoad(gameObject);
		
		levelGoals = new Dictionary<string, LevelGoals>();
		// Dictionary.Add throws ArgumentException on a repeated levelId, so every id in levels
		// must be unique.
		foreach(LevelGoalPair pair in levels) {
			levelGoals.Add(pair.levelId, pair.levelGoals);
		}
		
		// A saved integer outside the enum's range casts to an unnamed value, which makes every
		// hero property below false.
		activeHero = (FarmHero)PizzaPrefs.GetInt("ActiveHero", 0);
		PlayerValues.getStars();
		PlayerValues.getGold();
	}
	
	/// <summary>
	/// Throws KeyNotFoundException for an id not in levels; hands back what LevelGoals.Copy gives
	/// for the stored entry.
	/// </summary>
	public LevelGoals GetLevelGoals(string levelId)
	{
			return levelGoals[levelId].Copy();
	}
	/// <summary>
	/// Sums star counts saved under the level id plus "Stars": "Level1Stars" = 3 and "Level2Stars"
	/// = 2 give 5, and a level never saved adds 0. Reads PersistentData.data, so the component must
	/// have woken first.
	/// </summary>
	public static int GetTotalStars()
	{
		int total = 0;
		
		foreach(LevelGoalPair level in PersistentData.data.levels) {
			int starCount = PizzaPrefs.GetInt(level.levelId + "Stars", 0);
			total += starCount;
		}
		
		return total;
	}

	
	#region farm upgrades
	/// <summary>
	/// Each upgrade getter counts only a stored 1 as owned; any other value, including an unset
	/// key, gives the neutral multiplier 1 or false.
	/// </summary>
	public float Kernelizer
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_Kernelizer", 0) == 1) ? 1.1f : 1f;
		}
	}
	public float CheapoFeed
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_CheapoFeed", 0) == 1) ? 0.9f : 1f;
		}
	}
	/// <summary>
	/// Two-tier lookup: CobShooter is checked first, so with both flags set the result is 1.15, not
	/// 1.05 or a product; CornLauncher alone gives 1.05.
	/// </summary>
	public float CobShooter
	{
		get {
			return PizzaPrefs.GetInt("FUpgrade_CobShooter", 0) == 1
				? 1.15f
				: (PizzaPrefs.GetInt("FUpgrade_CornLauncher", 0) == 1) ? 1.05f : 1f;
		}
	}
	public bool Feederator
	{
		get {
			return PizzaPrefs.GetInt("FUpgrade_Feederator", 0) == 1;			
		}
	}

	public float ProteinPunch
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_ProteinPunch", 0) == 1) ? 1.2f : 1f;
		}
	}
	public float PowerNozzle
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_PowerNozzle", 0) == 1) ? 1.1f : 1f;
		}
	}
	public float WaterRights
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_WaterRights", 0) == 1) ? 0.9f : 1f;
		}
	}

	public float Pumpifier
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_Pumpifier", 0) == 1) ? 1.1f : 1f;
		}
	}
	public float PowerSprayer
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_PowerSprayer", 0) == 1) ? 1.2f : 1f;
		}
	}
	public bool MassPumper
	{
		get {
			return PizzaPrefs.GetInt("FUpgrade_MassPumper", 0) == 1;
		}
	}

	public float Electrolytes
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_Electrolytes", 0) == 1) ? 1.25f : 1f;
		}
	}
	public float PowerLoader
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_PowerLoader", 0) == 1) ? 1.1f : 1f;
		}
	}
	public float HotInjector
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_HotInjector", 0) == 1) ? 1.15f: 1f;
		}
	}

	public float BulkuBulkuKawaii
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_BulkuBulkuKawaii", 0) == 1) ? 1.15f : 1f;
		}
	}
	public float CheapMeds
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_CheapMeds", 0) == 1) ? 0.8f : 1f;
		}
	}
	public bool MegaGrowth
	{
		get {
			return PizzaPrefs.GetInt("FUpgrade_MegaGrowth", 0) == 1;
		}
	}

	/// <summary>
	/// Same two-tier pattern with the PowerLoader flag as the lower tier, so owning PowerLoader
	/// alone yields 1.1 here as well as in the PowerLoader getter.
	/// </summary>
	public float AdvancedGasEjection
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_AdvancedGasEjection", 0) == 1) 
				? 1.2f
				: (PizzaPrefs.GetInt("FUpgrade_PowerLoader", 0) == 1) ? 1.1f : 1f;
		}
	}
	/// <summary>
	/// SuperExploderRX outranks ExploderRX: 1.15 if set, else 1.05, else 1.
	/// </summary>
	public float ExploderRX
	{
		get {
			return PizzaPrefs.GetInt("FUpgrade_SuperExploderRX", 0) == 1
				? 1.15f
				: (PizzaPrefs.GetInt("FUpgrade_ExploderRX", 0) == 1) ? 1.05f : 1f;
		}
	}

	public float RapidPillLoader
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_RapidPillLoader", 0) == 1) ? 1.1f : 1f;
		}
	}
	public float Extenz
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_Extenz", 0) == 1) ? 1.15f : 1f;
		}
	}
	public float GeneriTech
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_GeneriTech", 0) == 1) ? 0.85f : 1f;
		}
	}

	public bool DeSicker2000
	{
		get {
			return PizzaPrefs.GetInt("FUpgrade_DeSicker2000", 0) == 1;
		}
	}
	/// <summary>
	/// Draws a fresh random number on every read, so two reads can differ. With GmohBoy: above 0.8
	/// gives 3, above 0.5 gives 2, otherwise 1, roughly 20, 30 and 50 percent. DoubleNods counts
	/// only when GmohBoy is unset: above 0.8 gives 2.
	/// </summary>
	public int MeatNodules
	{
		get {
			float rand = UnityEngine.Random.Range(0f, 1f);
			// Example: rand 0.6 yields 2 under GmohBoy but 1 under DoubleNods, since 0.6 is not
			// above 0.8.
			if (PizzaPrefs.GetInt("FUpgrade_GmohBoy", 0) == 1) {
				if (rand > 0.8f) 
					return 3;
				else if (rand > 0.5f) 
					return 2;
			}
			else if (PizzaPrefs.GetInt("FUpgrade_DoubleNods", 0) == 1) {
				if (rand > 0.8f) 
					return 2;
			}
			return 1;
		}
	}

	/// <summary>
	/// Meatinator (1.2) outranks MeatMeister (1.05).
	/// </summary>
	public float Meatinator
	{
		get {
			return PizzaPrefs.GetInt("FUpgrade_Meatinator", 0) == 1
				? 1.2f 
				: (PizzaPrefs.GetInt("FUpgrade_MeatMeister", 0) == 1) ? 1.05f : 1f;
		}
	}
	public float QuickBeam
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_QuickBeam", 0) == 1) ? 1.15f : 1f;
		}
	}
	public bool MutatorBFG
	{
		get {
			return PizzaPrefs.GetInt("FUpgrade_MutatorBFG", 0) == 1;
		}
	}

	public float FleetFeet
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_FleetFeet", 0) == 1) ? 1.1f : 1f;
		}
	}
	public bool MegaProd
	{
		get {
			return PizzaPrefs.GetInt("FUpgrade_MegaProd", 0) == 1;
		}
	}

	public bool FastScoop
	{
		get {
			return PizzaPrefs.GetInt("FUpgrade_FastScoop", 0) == 1;
		}
	}
	public bool MallCopSegway
	{
		get {
			return PizzaPrefs.GetInt("FUpgrade_MallCopSegway", 0) == 1;
		}
	}
	public bool SoupedUp
	{
		get {
			return PizzaPrefs.GetInt("FUpgrade_SoupedUp", 0) == 1;
		}
	}

	public float WageReduction
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_WageReduction", 0) == 1) ? 0.75f : 1f;
		}
	}
	public float RatATatTat
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_RatATatTat", 0) == 1) ? 1.1f : 1f;
		}
	}

	public float ExtraPowder
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_ExtraPowder", 0) == 1) ? 1.1f : 1f;
		}
	}
	public float FastErection
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_FastErection", 0) == 1) ? 0.5f : 1f;
		}
	}
	public float FlakCoupon
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_FlakCoupon", 0) == 1) ? 0.75f : 1f;
		}
	}

	public bool HomingMissiles
	{
		get {
			return PizzaPrefs.GetInt("FUpgrade_HomingMissiles", 0) == 1;
		}
	}
	public float TargetingComp
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_TargetingComp", 0) == 1) ? 1.3f : 1f;
		}
	}

	public float Bulkifier
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_Bulkifier", 0) == 1) ? 1.05f : 1f;
		}
	}
	public float Medicated
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_Medicated", 0) == 1) ? 0.9f : 1f;
		}
	}
	public float HardyStock
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_HardyStock", 0) == 1) ? 0.9f : 1f;
		}
	}

	public float Juiced
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_Juiced", 0) == 1) ? 1.1f : 1f;
		}
	}
	public float BigBoned
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_BigBoned", 0) == 1) ? 1.1f : 1f;
		}
	}
	public float FriskyPlus
	{
		get {
			return (PizzaPrefs.GetInt("FUpgrade_FriskyPlus", 0) == 1) ? 1.05f : 1f;
		}
	}

	/// <summary>
	/// Counts each of the 48 flag keys on its own, so the result runs from 0 to 48; tiered pairs
	/// such as CobShooter and CornLauncher add 2 when both are owned.
	/// </summary>
	public static int HowManyFarmUpgrades() {
		int c = 0;
		// Hoo boy
		if (PizzaPrefs.GetInt("FUpgrade_Kernelizer", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_CheapoFeed", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_CobShooter", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_CornLauncher", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_Feederator", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_ProteinPunch", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_PowerNozzle", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_WaterRights", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_Pumpifier", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_PowerSprayer", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_MassPumper", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_Electrolytes", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_PowerLoader", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_HotInjector", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_BulkuBulkuKawaii", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_CheapMeds", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_MegaGrowth", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_AdvancedGasEjection", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_SuperExploderRX", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_ExploderRX", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_RapidPillLoader", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_Extenz", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_GeneriTech", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_DeSicker2000", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_GmohBoy", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_DoubleNods", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_Meatinator", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_MeatMeister", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_QuickBeam", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_MutatorBFG", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_FleetFeet", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_MegaProd", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_FastScoop", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_MallCopSegway", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_SoupedUp", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_WageReduction", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_RatATatTat", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_ExtraPowder", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_FastErection", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_FlakCoupon", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_HomingMissiles", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_TargetingComp", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_Bulkifier", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_Medicated", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_HardyStock", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_Juiced", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_BigBoned", 0) == 1) 
			c ++;
		if (PizzaPrefs.GetInt("FUpgrade_FriskyPlus", 0) == 1) 
			c ++;

		return c;
	}
	#endregion

	#region hero farms
	/// <summary>
	/// Static and shared by all instances; loaded from the saved value in Awake and changed through
	/// setFarmHero.
	/// </summary>
	public static FarmHero activeHero;
	/// <summary>
	/// Each hero flag is true only for the active hero, so at most one is true and all are false
	/// for None.
	/// </summary>
	public bool MadScientist {
		get {
			return activeHero == FarmHero.MadScientist;
		}
	}
	public bool Cherub {
		get {
			return activeHero == FarmHero.Cherub;
		}
	}
	public bool DrillSarge {
		get {
			return activeHero == FarmHero.DrillSarge;
		}
	}
	public bool DoctorDoogie {
		get {
			return activeHero == FarmHero.DoctorDoogie;
		}
	}
	public bool CaptainBulk {
		get {
			return activeHero == FarmHero.CaptainBulk;
		}
	}
	public bool ElectroWoman {
		get {
			return activeHero == FarmHero.ElectroWoman;
		}
	}
	/// <summary>
	/// Updates the static field and the saved key together so the choice persists; the enum's
	/// integer is what is stored.
	/// </summary>
	public static void setFarmHero(FarmHero f) {
		activeHero = f;
		PizzaPrefs.SetInt("ActiveHero", (int)f);
	}

	public float distanceToTapPath = 5.0f;
	public float towerShutdownRate = 0.2f;
	public float towerReopenRate = 1;
	public float madScientistBoost = 1.1f;
	public float madScientistChanceSpawnMutant = 0.1f;
	public float cherubBirthChance = 0.05f;
	public float drillSargeBoost = 1.25f;
	public float doctorDoogieAntibioBoost = 1.25f;
	public float doctorDoogieBulkNerf = 0.8f;
	public float captainBulkGrowthBoost = 1.2f;
	public float captainBulkExtraSize = 1f;
	public float captainBulkSicknessBoost = 1.2f;
	public float electroWomanTowerBuildBoost = 1.2f;

	#endregion

	#region shortcuts and costs
	/// <summary>
	/// Null until Awake runs, and static callers such as GetTotalStars dereference it.
	/// </summary>
	static public PersistentData data = null;
	public int bagOfMurderbuxAmount = 100;
	public int barrelOfMeatAmount = 50;

	public int currentNugz = 2000;

	public int duplicatorCost = 300;
	public int fatBombCost = 1800;
	public int penCost = 400;
	public int barrelOfMeatCost = 750;
	public int bagOfMurderbuxCost = 950;

	/// <summary>
	/// Powerup prices scale the base field by pcPowerupCostMultiplier and round: at 0.5, Duplicator
	/// 300 becomes 150 and BagOfMurderbux 950 becomes 475; Mathf.RoundToInt sends an exact half to
	/// the nearest even integer.
	/// </summary>
	public int DuplicatorCost {
		get {
			return Mathf.RoundToInt(pcPowerupCostMultiplier * duplicatorCost);
		}
	}
	public int FatBombCost {
		get {
			return Mathf.RoundToInt(pcPowerupCostMultiplier * fatBombCost);
		}
	}
	public int PenCost {
		get {
			return Mathf.RoundToInt(pcPowerupCostMultiplier * penCost);
		}
	}
	public int BarrelOfMeatCost {
		get {
			return Mathf.RoundToInt(pcPowerupCostMultiplier * barrelOfMeatCost);
		}
	}
	public int BagOfMurderbuxCost {
		get {
			return Mathf.RoundToInt(pcPowerupCostMultiplier * bagOfMurderbuxCost);
		}
	}

	public float pcPowerupCostMultiplier = 0.5f;
	public int relocationCost = 5;
	/// <summary>
	/// Free only while waiting for the first wave (currentWave 0); otherwise relocationCost.
	/// GameManager.instance and its levelManager must exist or the read throws.
	/// </summary>
	public int RelocationCost {
		get {
			if ((GameManager.instance.gameState == GameState.WaitingForWaveStart) && (GameManager.instance.levelManager.currentWave == 0))
				return 0;
			return relocationCost;
		}
	}
	
	/// <summary>
	/// Cost tables are indexed by upgrade level 0 to 2 and read by the cost methods at the end of
	/// the class.
	/// </summary>
	public int[] meatletCrewUpgradeCost = new int[3] {
		100, 200, 300
	};
	public int[] draggerUpgradeCost = new int[3] {
		100, 200, 300
	};
	public int[] paulBlartUpgradeCost = new int[3] {
		15, 30, 60
	};
	public int[] prodderUpgradeCost = new int[3] {
		15, 30, 60
	};

	/// <summary>
	/// Stat tables share that 0 to 2 index; prodder cooldown and sickness damage fall as the index
	/// rises, while the other values do not decrease.
	/// </summary>
	public float[] meatletCrewSpeedLevel = new float[3] {
		3.5f, 4.5f, 5.5f
	};
	public int[] meatletCrewCapacity = new int[3] {
		30, 40, 50
	};
	public float[] draggerSpeedLevel = new float[3] {
		3.5f, 4.5f, 5.5f
	};
	public float[] draggerRadiusLevel = new float[3] {
		20, 30, 40
	};
	public float[] draggerClosenessToPickUpLevel = new float[3] {
		1.1f, 2.5f, 2.5f
	};
	public float[] copWalkSpeedLevel = new float[3] {
		3.5f, 4.5f, 5.5f
	};
	public float[] copRunSpeedLevel = new float[3] {
		4.0f, 5.0f, 6.0f
	};
	public float[] copChaseRangeLevel = new float[3] {
		6.0f, 7.0f, 8.0f
	};
	public float[] prodderSpeedLevel = new float[3] {
		3.0f, 4f, 5f
	};
	public float[] prodderRangeLevel = new float[3] {
		4f, 5f, 6f
	};
	public float[] prodderCooldownLength = new float[3] {
		1.5f, 1.25f, 1f
	};
	public float[] prodderSpeedBoostLevel = new float[3] {
		2f, 2.5f, 3f
	};
	public float[] prodderSpeedBoostDurationLevel = new float[3] {
		1f, 1.25f, 1.5f
	};
	public float[] prodderSicknessDamageLevel = new float[] {
		0.08f, 0.06f, 0.04f
	};

	public float dangerPercFood = 0.1f;
	public float dangerPercWater = 0.1f;
	public float dangerPercSick = 0.2f;

	public float musicVolume = 1.0f, sfxVolume = 1.0f;
	public int numMurderbuxTo1Gold = 100;

	public float timeAfterLastSpawnForEarlyRelease = 10;
	public float timeAfterScreamToExplode = 0.45f;
	public float minTimeHaveBabyChicken = 5.0f;
	public float maxTimeHaveBabyChicken = 15.0f;
	public float minTimeHaveBabyCow = 10.0f;
	public float maxTimeHaveBabyCow = 25.0f;
	public float minTimeHaveBabyPig = 7.0f;
	public float maxTimeHaveBabyPig = 20.0f;
	public float[] chanceBabyChicken, chanceBabyCow, chanceBabyPig;
	
	public float penLifetime = 20;

	/// <summary>
	/// Static, so readable without an instance; its MetalDetector key is outside the FUpgrade_ set
	/// and not counted by HowManyFarmUpgrades.
	/// </summary>
	public static bool MetalDetector {
		get {
			return PizzaPrefs.GetInt("MetalDetector", 0) == 1;
		}
	}

	/// <summary>
	/// Hired-hand prices scale the table entry by WageReduction and round: owning it turns
	/// MeatletCrewCost(1) from 200 into 150 and SecurityCost(0) from 15 into 11 (11.25 rounded). A
	/// level outside 0 to 2 throws IndexOutOfRangeException.
	/// </summary>
	public int MeatletCrewCost(int level) {
		return Mathf.RoundToInt(this.WageReduction * meatletCrewUpgradeCost[level]);
	}
	public int DraggerCost(int level) {
		return Mathf.RoundToInt(this.WageReduction * draggerUpgradeCost[level]);
	}
	public int SecurityCost(int level) {
		return Mathf.RoundToInt(this.WageReduction * paulBlartUpgradeCost[level]);
	}
	public int ProdderCost(int level) {
		return Mathf.RoundToInt(this.WageReduction * prodderUpgradeCost[level]);
	}
	#endregion
}

/// <summary>
/// Serializable so Unity can show and save each id and goal pair inside the levels list.
/// </summary>
[Serializable]
public class LevelGoalPair
{
	public string levelId;
	public LevelGoals levelGoals;
}
