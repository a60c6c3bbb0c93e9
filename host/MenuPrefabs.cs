// The prefabs that the title menu loads: MasterAudio and PersistentData.
using System.Collections.Generic;
using UnityEngine;

public static class MenuPrefabs
{
	public static GameObject MasterAudio() => Kit.Obj("MasterAudio", null, typeof(MasterAudio));

	// Kept across scenes: the level goals, the level list, the achievements and the stats.
	public static GameObject PersistentData()
	{
		GameObject g = Kit.Obj("PersistentData");
		PersistentData d = g.AddComponent<PersistentData>();
		d.levels = new List<LevelGoalPair> { LevelScene.Goals("Level_01") };
		d.chanceBabyChicken = d.chanceBabyPig = d.chanceBabyCow = new[] { 0.1f, 0.3f, 0.6f, 1f };
		LevelList l = g.AddComponent<LevelList>();
		l.levels = new[] { "Level_01" };
		l.jobTitles = new[] { "intern", "butcher" };
		g.AddComponent<AchievementManager>().achievements = new AchievementManager.Achievement[0];
		g.AddComponent<StatTracker>();
		return g;
	}
}
