// A level's protesters, protest drones and UFOs: their prefabs, and the waves of the scene's spawn points. Each wave, a
// protester makes for the nearest tower and a drone for the dearest; a UFO comes for the meatiest cow at Roswell, and
// elsewhere with the Mad Scientist as hero.
using System.Collections.Generic;
using UnityEngine;
using P = ProtesterSpawnPoint;

public static class LevelEnemies
{
	static Transform holder;
	static Protester protester;
	static ProtesterDrone drone;
	static Ufo ufo;

	public static void Build(GameManager gm, string levelId)
	{
		Make();
		gm.protesterPrefab = gm.protesterPrefabAlt = protester;
		gm.protesterDronePrefab = drone;
		gm.ufoPrefab = gm.ufoPrefabLevel2 = ufo;
		List<P.ProtesterSpawnInstance> march = new List<P.ProtesterSpawnInstance>
		{
			new P.ProtesterSpawnInstance { spawnType = P.ProtesterSpawnType.NearestTower, spawnTime = 1f },
			new P.ProtesterSpawnInstance { spawnType = P.ProtesterSpawnType.HighestValueTower, spawnTime = 2f, isDrone = true },
		};
		GameObject.Find("ProtesterSpawn").GetComponent<P>().waves = new List<P.ProtesterWave> { new P.ProtesterWave { protesterSpawns = march }, new P.ProtesterWave { protesterSpawns = march } };
		List<UfoSpawnPoint.UfoSpawnInstance> raid = new List<UfoSpawnPoint.UfoSpawnInstance> { new UfoSpawnPoint.UfoSpawnInstance { spawnTime = 3f, onlyIfMadScientist = !levelId.StartsWith("roswell") } };
		GameObject.Find("UfoSpawn").GetComponent<UfoSpawnPoint>().waves = new List<UfoSpawnPoint.UfoWave> { new UfoSpawnPoint.UfoWave { ufoSpawns = raid }, new UfoSpawnPoint.UfoWave { ufoSpawns = raid } };
	}

	static void Make()
	{
		if (holder != null) return;
		holder = PlayerLoop.Asset(() => Kit.Obj("EnemyPrefabs")).transform;
		protester = Kit.Obj("Protester", holder, typeof(NavMeshAgent)).AddComponent<Protester>();
		protester.characterAnim = Kit.Anim(protester.gameObject, "Char_NewWalk", 1f, true);
		protester.characterAnim.AddClip("Char_Protest", 1f, true);
		protester.walkSpeed = 4f;
		protester.runSpeed = 6f;

		drone = Kit.Add<ProtesterDrone>("ProtestDrone", holder);
		drone.hackingParticle = Kit.Obj("Hacking", drone.transform);
		drone.shadow = Kit.Obj("Shadow", drone.transform).transform;
		drone.health = drone.startingHealth = 0.3f;

		ufo = Kit.Add<Ufo>("Ufo", holder);
		ufo.tractorBeam = Kit.Obj("TractorBeam", ufo.transform);
		ufo.tractorBeam.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material() };
		ufo.tractorBeam.SetActive(false);
		ufo.dyingParticle = Kit.Obj("Smoke", ufo.transform);
		ufo.dyingParticle.SetActive(false);
		ufo.shadow = Kit.Obj("Shadow", ufo.transform).transform;
		ufo.deathParticle = "";
		ufo.health = ufo.startingHealth = 3f;
	}
}
