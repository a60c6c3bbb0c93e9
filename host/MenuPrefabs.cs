// The prefabs that the title menu loads: MasterAudio and PersistentData (with the level list, achievements and stats,
// which live as long as it does). The level ids, the map's locations and the music tracks are kept here for every scene.
using System.Linq;
using UnityEngine;
using T = ThirdStarReq;
using A = AchievementManager.AchievementType;

public static class MenuPrefabs
{
	// Each map location and its levels, in play order.
	public static readonly (string id, string[] levels)[] Locations =
	{
		("modesto_ca", new[] { "modesto_ca_01", "modesto_ca_02" }),
		("roswell_nm", new[] { "roswell_nm_01", "roswell_nm_02" }),
		("creston_oh", new[] { "creston_oh_01", "creston_oh_02" }),
		("woodland_wa", new[] { "woodland_wa_01", "woodland_wa_02" }),
		("washington_dc", new[] { "washington_dc_01" }),
	};
	/// <summary>
	/// Flattens Locations in order into nine ids, so Levels[0] is "modesto_ca_01", the level that
	/// LevelTutorialSteps gives its tutorial.
	/// </summary>
	public static readonly string[] Levels = Locations.SelectMany(l => l.levels).ToArray();
	public static readonly string[] MusicTracks = { "MainMenu", "01_Modesto_Lvl01_demo02", "02_Roswell_Lvl01" };

	public static GameObject MasterAudio()
	{
		// Every track is mapped to the "Music" bus before the object is made. The global:: prefix
		// is needed because, inside this class, the bare name MasterAudio in an expression means
		// this method; in the typeof below only types are looked up.
		foreach (string track in MusicTracks) global::MasterAudio.GroupBus[track] = "Music";
		return Kit.Obj("MasterAudio", null, typeof(MasterAudio));
	}

	/// <summary>
	/// lbs3 defaults to -1. Of the nine goals below, only the first passes its own value, 28.
	/// </summary>
	static LevelGoals Goals(int lbs1, int lbs2, T third, int value, int lbs3 = -1) =>
		new LevelGoals { requiredMeatLbs1 = lbs1, requiredMeatLbs2 = lbs2, requiredMeatLbs3 = lbs3, thirdStarRequirementType = third, thirdStarRequirementValue = value };

	/// <summary>
	/// The id is "ACH_" plus the upper-cased name, e.g. "FirstShift" gives "ACH_FIRSTSHIFT". With
	/// no level names, levels is an empty array.
	/// </summary>
	static AchievementManager.Achievement Ach(string name, A type, float x, params string[] levels) =>
		new AchievementManager.Achievement { name = name, GameCenterId = "ACH_" + name.ToUpperInvariant(), myType = type, x = x, levels = levels };

	public static GameObject PersistentData()
	{
		GameObject g = Kit.Obj("PersistentData");
		// These are matched to Levels by index in the Select below, so there must be one goal per
		// level id, nine now; a tenth level id would make goals[i] throw.
		LevelGoals[] goals =
		{
			Goals(10, 20, T.LoseXOrLessLivestock, 0, 28), Goals(11, 22, T.UseXOrLessTowers, 8),
			Goals(12, 22, T.EndTheLevelWithXOrMoreBux, 200), Goals(13, 23, T.SellXOrLessTowers, 2),
			Goals(14, 24, T.UpgradeXOrMoreTowers, 2), Goals(15, 25, T.RelocateXOrLessTowers, 1),
			Goals(16, 26, T.UseXOrLessHiredHands, 2), Goals(17, 27, T.LoseXOrLessLivestock, 3),
			Goals(18, 28, T.EndTheLevelWithXOrMoreBux, 300),
		};
		PersistentData data = g.AddComponent<PersistentData>();
		data.levels = Levels.Select((id, i) => new LevelGoalPair { levelId = id, levelGoals = goals[i] }).ToList();
		// Each of the three baby-chance tables rises and ends at 1.
		data.chanceBabyChicken = new[] { 0.25f, 0.5f, 0.75f, 1f };
		data.chanceBabyCow = new[] { 0.15f, 0.3f, 0.6f, 1f };
		data.chanceBabyPig = new[] { 0.2f, 0.4f, 0.7f, 1f };
		LevelList list = g.AddComponent<LevelList>();
		list.levels = Levels;
		// One more title than there are levels: ten, from jobTitle0 to jobTitle9.
		list.jobTitles = Enumerable.Range(0, Levels.Length + 1).Select(i => "jobTitle" + i).ToArray();
		g.AddComponent<AchievementManager>().achievements = new[]
		{
			Ach("FirstShift", A.completeGivenLevels, 0, "modesto_ca_01"),
			Ach("NoHeroNeeded", A.completeGivenLevelsWithoutFarmHero, 0, "modesto_ca_01", "modesto_ca_02"),
			Ach("NoCowLeftBehind", A.completeGivenLevelsNoCowLost, 0, "roswell_nm_01", "roswell_nm_02"),
			Ach("ModestoMaster", A.earn3StarsInGivenLevels, 0, "modesto_ca_01", "modesto_ca_02"),
			Ach("Perfectionist", A.earn3StarsInEveryLevel, 0),
			Ach("Millionaire", A.earnXMurderbuxOverall, 1000000),
			Ach("Builder", A.buildXTowersOverall, 100),
			Ach("Tinkerer", A.upgradeXTowersOverall, 50),
			Ach("Manager", A.hireAndUpgradeXTimesOverall, 25),
			Ach("Tourist", A.visitEveryCity, 0),
			Ach("Modernised", A.purchaseXPercentOfFarmUpgrades, 50),
			Ach("SkyIsClear", A.bringDownXSpacecraft, 10),
			Ach("DroneHunter", A.bringDownXProtestDrones, 10),
			Ach("TopDragger", A.fullyUpgradeHiredHand, 0),
			Ach("Bouncer", A.runOffXProtestorsOverall, 25),
			Ach("Wrangler", A.dragInXAnimalsOverall, 50),
		};
		g.AddComponent<StatTracker>();
		return g;
	}
}
