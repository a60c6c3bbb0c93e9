// The boss level's (the last, washington_dc_01) FatCatCEO, at its base by the chickens' path: it eats two chickens, growing
// fatter, and falls asleep by the ChickenPad, where a water tower's hits shorten its sleep; then it eats the meatiest animal
// in reach and, its last phase over, explodes into meat blobs (the pool's meatBlobCEO entries).
using System.Linq;
using UnityEngine;
using B = FatCatCEO;

public static class LevelBoss
{
	static PooledObject[] blobs;

	public static void Build(string levelId, LevelManager lm, Transform map)
	{
		// Only the level that comes last in MenuPrefabs.Levels gets a boss. Every other level
		// returns here, before anything is added to the pool.
		if (levelId != MenuPrefabs.Levels.Last()) return;
		// blobs is static, so the holder is only made on the first build. On later builds holder
		// stays null, but it is never read, because the ?? on the next line skips the Select.
		Transform holder = blobs == null ? PlayerLoop.Asset(() => Kit.Obj("BossBlobs")).transform : null;
		// Builds three blob prefabs named meatBlobCEOChicken, meatBlobCEOCow and meatBlobCEOPig
		// once, and reuses them on later boss builds.
		blobs = blobs ?? new[] { "Chicken", "Cow", "Pig" }.Select(k => LevelPrefabs.Blob(holder, "meatBlobCEO" + k)).ToArray();
		PoolManager pool = GameObject.Find("PoolManager").GetComponent<PoolManager>();
		// Appends ten of each CEO blob to the entries LevelScene already gave the PoolManager.
		// This needs an object named PoolManager to exist already, which is why LevelScene calls
		// this build last.
		pool.pools = pool.pools.Concat(blobs.Select(p => new PoolManager.PoolEntry { prefab = p, count = 10 })).ToArray();

		Transform home = Kit.At("BossBase", map, new Vector3(-20f, 0f, -6f)).transform;
		GameObject g = Kit.At("FatCatCEO", map, home.localPosition);
		g.AddComponent<NavMeshAgent>().speed = 3f;
		B b = lm.bossMan = g.AddComponent<B>();
		b.characterAnim = Kit.Anim(g, "FatCatCEO_IdleV2", 2f);
		foreach (string clip in new[] { "FatCatCEO_Eating", "FatCEOSleep", "FatCEOWakeUp" }) b.characterAnim.AddClip(clip, 1f);
		b.smr = Kit.Obj("Body", g.transform).AddComponent<SkinnedMeshRenderer>();
		// The body has two material slots, and the second one is the same instance as eyesOpen.
		// eyesClosed is a separate material that is left out of the renderer here.
		b.smr.sharedMaterials = new[] { new Material(), b.eyesOpen = new Material() };
		b.eyesClosed = new Material();
		b.snoozeParticles = Kit.Obj("Snooze", g.transform).AddComponent<ParticleEmitter>();
		b.projectileTarget = Kit.At("Target", g.transform, new Vector3(0f, 2f, 0f)).transform;
		b.healthBarPos = Kit.At("BarPos", g.transform, new Vector3(0f, 5f, 0f)).transform;
		b.shadow = Kit.Obj("Shadow", g.transform);
		b.numDeathGiblets = 10;
		b.meatLevels = new[] { new B.FatCatMeatLevels { speed = 3f }, new B.FatCatMeatLevels { meatAmount = 40, fatValue = 100f, speed = 1.5f } };
		b.sleepTargets = new[] { Kit.At("BossBed", map, new Vector3(-20f, 0f, -1f)).transform };
		// endConditionX and numAnimalsToFallAsleep both take the animal count. Sleep is only
		// allowed when more than one animal must be eaten: the 2-chicken phase can sleep, and the
		// 1-animal phase cannot.
		B.BossPhase Phase(B.TargetPreference prefer, int animals) => new B.BossPhase
		{
			bossMode = B.BossMode.roaming, targetPreference = prefer, endCondition = B.PhaseEndCondition.eatenXAnimalsThisPhase, endConditionX = animals,
			canFallAsleep = animals > 1, numAnimalsToFallAsleep = animals, timeToSleepFor = 20f, sleepTimeWaterReduction = 5f,
			baseOfOperationsCenters = new[] { home }, baseOfOperationsRadius = 12f, personalRadius = 3f,
		};
		b.bossPhases = new[] { Phase(B.TargetPreference.nearestChicken, 2), Phase(B.TargetPreference.mostMeat, 1) };
		b.currentMode = B.BossMode.roaming;
		b.currentPreference = B.TargetPreference.nearestChicken;
		GameObject mouth = Kit.Obj("Mouth", g.transform);
		// The mouth is a 2x2x2 trigger centred one unit up. The kinematic Rigidbody lets Unity
		// report trigger contacts without physics moving the boss.
		Kit.Box(mouth, new Vector3(2f, 2f, 2f), Vector3.up, true);
		mouth.AddComponent<Rigidbody>().isKinematic = true;
		mouth.AddComponent<FatCatEatCollider>().ceo = b;
	}
}
