using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns saucers in timed waves. Each wave lists spawn entries whose spawnTime counts seconds from
/// Init.
/// </summary>
public class UfoSpawnPoint : MonoBehaviour {

	//////////////////////////////////////////////////////////
	//////	Declarations
	public List<UfoWave> waves;
	public enum UfoSpawnType {HighestValueCow, NearestCow, FurthestCow};
	public enum UfoLevel {level1, level2};

	[System.Serializable]
	public class UfoWave {
		public List<UfoSpawnInstance> ufoSpawns;
	}

	[System.Serializable]
	public class UfoSpawnInstance {
		public UfoSpawnType spawnType;
		public float spawnTime;
		public UfoLevel level;
		public bool onlyIfMadScientist;
	}

	private int 	lastSpawn;
	private float	waveStartTime;
	private int		currentWave;

	//////////////////////////////////////////////////////////
	//////	Behaviors

	//	Reset spawn point with correct wave number
public void
Init
(int currWave) {
		// Time.time at this call is time zero for the wave. lastSpawn restarts at the wave's first
		// entry.
		currentWave = currWave;
		waveStartTime = Time.time;
		lastSpawn = 0;
	}

//	Tick a spawn point and check if we should spawn anything
public void
Tick
() {
		// A wave index past the list, or a finished wave, does nothing.
		if (waves.Count <= currentWave || NoMoreSpawns()) { return; }
		
		//	See how much time has elapsed in this wave
		float elapsedTime = Time.time - waveStartTime;

		//	For each spawn in current wave
		for (int i = lastSpawn; i < waves[currentWave].ufoSpawns.Count; i++) {

			// If elapsed time passes the spawn time, spawn!
			if (elapsedTime >= waves[currentWave].ufoSpawns[i].spawnTime) {
				// Entries are scanned from lastSpawn, and each due entry moves lastSpawn past
				// itself. Entries must be in ascending spawnTime order, or an earlier-listed later
				// entry gets jumped.
				if (waves[currentWave].ufoSpawns[i].onlyIfMadScientist == true && !PersistentData.data.MadScientist) {
					//	Mad scientist only spawn, skip it
				}
				else {
					SpawnUfo(waves[currentWave].ufoSpawns[i]);
				}
				// Skipped mad-scientist entries and spawns that found no cow are consumed too.
				// They are never retried.
				lastSpawn = i+1;
			}
		}
	}

public void
SpawnUfo
(UfoSpawnInstance usi) {
		Creep targetCow = GetCow(usi.spawnType);
		
		//	Only spawn if target is valid (no available cows if null)
		if (targetCow) {
			Ufo ufo;
			if (usi.level == UfoLevel.level1) {
				ufo = Instantiate(GameManager.instance.ufoPrefab, transform.position, Quaternion.identity) as Ufo;
			}
			else {
				ufo = Instantiate(GameManager.instance.ufoPrefabLevel2, transform.position, Quaternion.identity) as Ufo;
			}
			// Random offset of up to 4 units on x and z around the spawn point.
			ufo.transform.position += new Vector3(Random.Range(-4f, 4f), 0, Random.Range(-4f, 4f));
			// Set before Init so FindAlternateTarget later uses the same choice rule.
			ufo.spawnType = usi.spawnType;

			ufo.Init(targetCow, this);
			GameManager.instance.ufos.Add(ufo);
		}
	}

public Creep
GetCow
(UfoSpawnType spawnType) {
		// Candidates are CreepCow instances not targeted by any saucer, not dead and targetable.
		List<Creep> availCows = new List<Creep>();
		for (int i = 0; i < GameManager.instance.creepsInPlay.Count; i++) {
			//	If creep is cow and is not currently targeted by another UFO
			if (GameManager.instance.creepsInPlay[i] is CreepCow && 
				GameManager.instance.creepsInPlay[i].targetedBy == null) {
				
				if (GameManager.instance.creepsInPlay[i].isDead() ||
					!GameManager.instance.creepsInPlay[i].isTargetable()) {
					continue;
				}

				availCows.Add(GameManager.instance.creepsInPlay[i]);
			}
		}
		//	If we got no available cows, return nothing
		if (availCows.Count == 0) {
			return null;
		}

		// Best candidate sorts first: highest GetMeatReward, or nearest or furthest XZ distance
		// from this spawn point.
		availCows.Sort(delegate(Creep c1, Creep c2) {
			if (spawnType == UfoSpawnType.HighestValueCow) {
				return c2.GetMeatReward().CompareTo(c1.GetMeatReward());
			}
			else if (spawnType == UfoSpawnType.NearestCow) {
				return FunkyEx.XZDist(transform.position,  c1.transform.position).CompareTo(
					   FunkyEx.XZDist(transform.position,  c2.transform.position));
			}
			else {	//	Furthest cow
				return FunkyEx.XZDist(transform.position,  c2.transform.position).CompareTo(
					   FunkyEx.XZDist(transform.position,  c1.transform.position));
			}
		});

		//	Sorted list! The first cow at index [0] is our spawn choice
		return availCows[0];

	}


private bool
NoMoreSpawns
() {
		if (lastSpawn >= waves[currentWave].ufoSpawns.Count) { return true; }
		return false;
	}

}
