// The prefabs that the game loads through Resources.Load, each built once, out of the scene, on first use.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Prefabs
{
	/// <summary>
	/// Holds each prefab after its first build, so later loads of the same path return the same
	/// object.
	/// </summary>
	static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

	static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>
	{
		{ "MasterAudio", MenuPrefabs.MasterAudio },
		{ "PersistentData", MenuPrefabs.PersistentData },
		{ "LoveGuru", () => LevelPrefabs.Hero("LoveGuru") },
		{ "Doctor", () => LevelPrefabs.Hero("Doctor") },
		{ "WhipCracker", () => LevelPrefabs.Hero("WhipCracker") },
		{ "MadScientist", () => LevelPrefabs.Hero("MadScientist") },
		{ "CaptainBulk", () => LevelPrefabs.Hero("CaptainBulk") },
		{ "Powerups/FatBomb", LevelPrefabs.FatBomb },
		{ "LivestockPenTrigger", LevelPrefabs.LivestockPenTrigger },
		{ "RelocationCrate", LevelPrefabs.RelocationCrate },
	};

	/// <summary>
	/// Player.Start installs this as the asset loader. An unknown path returns null and is not
	/// cached, so it is looked up in builders again on every call; a known path is built through
	/// PlayerLoop.Asset only once.
	/// </summary>
	public static UnityEngine.Object Load(string path)
	{
		if (!built.TryGetValue(path, out GameObject g))
		{
			if (!builders.TryGetValue(path, out Func<GameObject> build)) return null;
			built[path] = g = PlayerLoop.Asset(build);
		}
		return g;
	}
}
