/*
 * Holds the spawn waves for one spawn point and, while a wave is active, spawns ground protesters
 * or drones when each entry's time is reached. Init selects the wave and restarts its clock. Tick,
 * called from outside, walks the entries from lastSpawn onward, so each entry is handled once.
 * Each spawn asks GetTower for a target using the entry's spawnType and is skipped when no tower
 * qualifies; the spawned unit joins the GameManager list and keeps its spawnType for later
 * retargeting. The point also plays an idle sound that follows it, stopped when it is disabled or
 * destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProtesterSpawnPoint : MonoBehaviour
{
	public enum ProtesterSpawnType
	{
		NearestTower,
		HighestValueTower,
		NearestUnprotestedTower,
		FurthestUnprotestedTower,
		LowestValueTower,
		HighestValueUnprotestedTower,
		LowestValueUnprotestedTower,
		NearestAntibioticsTower,
		FurthestAntibioticsTower
	}
	
	/// <summary>
	/// One scheduled spawn, with spawnTime counted in seconds from the wave's Init. Entries marked
	/// onlyIfDrillSarge spawn only when PersistentData.data.DrillSarge is set.
	/// </summary>
	[System.Serializable]
	public class ProtesterSpawnInstance
	{
		public bool isDrone;
		public ProtesterSpawnType spawnType;
		public float spawnTime;
		public bool onlyIfDrillSarge;
	}
	
	[System.Serializable]
	public class ProtesterWave
	{
		public List<ProtesterSpawnInstance> protesterSpawns;
	}
	
	public List<ProtesterWave> waves;
	
	/// <summary>
	/// The index into waves chosen by Init.
	/// </summary>
	int currentWave;
	/// <summary>
	/// Index of the first entry not yet handled; entries before it never run again.
	/// </summary>
	int lastSpawn;
	float waveStartTime;

	PlaySoundResult idleSound;

	void Start()
	{
		idleSound = JalvazoAudio.PlayFollow("ProtesterIdle", this.transform);
	}

	/// <summary>
	/// Should run before Tick for each wave: it resets lastSpawn to 0 and restarts the wave clock
	/// from Time.time.
	/// </summary>
	public void Init( int currWave )
	{
		currentWave = currWave;
		waveStartTime = Time.time;
		lastSpawn = 0;
	}
	
	public void Tick()
	{
		// The range check comes first because NoMoreSpawns indexes waves[currentWave]; a wave
		// index past the list leaves this point idle.
		if(waves.Count <= currentWave || NoMoreSpawns())
		{
			return;
		}
		
		float elapsedTime = Time.time - waveStartTime;
		
		// Entries are expected in ascending spawnTime, because the loop does not stop at a pending
		// entry and a due entry after it moves lastSpawn past it. Example: with times [5, 2], at 2
		// seconds entry 1 spawns, lastSpawn becomes 2, and entry 0 never spawns.
		for(int i = lastSpawn; i < waves[currentWave].protesterSpawns.Count; i++)
		{
			if(elapsedTime >= waves[currentWave].protesterSpawns[i].spawnTime)
			{
				if(waves[currentWave].protesterSpawns[i].onlyIfDrillSarge && !PersistentData.data.DrillSarge)
				{
					// dont do the spawn
				}
				else
				{
					if(!waves[currentWave].protesterSpawns[i].isDrone)
					{
						SpawnProtester(waves[currentWave].protesterSpawns[i]);
					}
					else if(waves[currentWave].protesterSpawns[i].isDrone)
					{
						SpawnProtesterDrone(waves[currentWave].protesterSpawns[i]);
					}
				}
				
				// A skipped drill-sarge entry still counts as handled.
				lastSpawn = i + 1;
			}
		}
	}
	
	public void SpawnProtester(ProtesterSpawnInstance psi)
	{
		// A spawn with no tower is not retried, since the entry is already marked handled.
		Tower theTower = GetTower(psi.spawnType);
		if(theTower)
		{
			// Picks one of two prefabs by coin flip and scatters the protester up to 4 units on x
			// and z from the point.
			Protester protester = Instantiate((FunkyEx.Coinflip ? GameManager.instance.protesterPrefab : GameManager.instance.protesterPrefabAlt), transform.position, Quaternion.identity) as Protester;
			protester.transform.position += new Vector3(Random.Range(-4f, 4f), 0, Random.Range(-4f, 4f));
			
			// Set before Init so the protester carries the entry's ranking for retargeting.
			protester.spawnType = psi.spawnType;
			
			GameManager.instance.protesters.Add(protester);
			protester.Init(theTower);
			
			JalvazoAudio.PlayAndForget("ProtesterCheer", transform.position);
			JalvazoAudio.PlayAndForget("ProtestorBugle", transform.position);
		}
	}
	
	public void SpawnProtesterDrone(ProtesterSpawnInstance psi)
	{
		// Drones pass isDrone, so flak towers are left out.
		Tower theTower = GetTower(psi.spawnType, true);
		if(theTower)
		{
			ProtesterDrone pd = Instantiate(GameManager.instance.protesterDronePrefab, transform.position, Quaternion.identity) as ProtesterDrone;
			pd.transform.position += new Vector3(Random.Range(-4f, 4f), 0, Random.Range(-4f, 4f));
			
			pd.spawnType = psi.spawnType;
			
			GameManager.instance.protesterDrones.Add(pd);
			// The drone keeps this point so it can retarget through it and fly back to it.
			pd.Init(theTower, this);
		}
	}
	
	/// <summary>
	/// Gathers towers that are Building or TowerPlaced, drops flak towers when isDrone is true,
	/// sorts them and returns the first one, or null if none qualify. Only the protesters list is
	/// counted, so drones hacking a tower do not change its rank, and all distances are measured
	/// from this spawn point.
	/// </summary>
	public Tower GetTower(ProtesterSpawnPoint.ProtesterSpawnType spawnType, bool isDrone = false)
	{
		List<Tower> towerList = new List<Tower>();
		for(int i = 0; i < GameManager.instance.towerPlacements.Count; i++)
		{
			if(GameManager.instance.towerPlacements[i].myTower != null)
			{
				// if we're a drone, skip flak towers
				if(GameManager.instance.towerPlacements[i].myTower.settings.damageType != DamageTypes.Flak || !isDrone)
				{				
					TowerState towerState = GameManager.instance.towerPlacements[i].towerState;
					if(towerState == TowerState.Building || towerState == TowerState.TowerPlaced)
					{
						towerList.Add(GameManager.instance.towerPlacements[i].myTower);
					}
				}
			}
		}
		
		if(towerList.Count == 0)
		{
			return null;
		}
		
		towerList.Sort(delegate(Tower t1, Tower t2) {
			
			switch(spawnType)
			{
			case ProtesterSpawnPoint.ProtesterSpawnType.HighestValueUnprotestedTower:
			case ProtesterSpawnPoint.ProtesterSpawnType.HighestValueTower:
				
				// The fewest protesters always win first. Example for highest value: with counts 0
				// and 0 and values 100 and 300, the 300 tower comes first; equal values fall back
				// to the nearest.
				if(t1.protesters.Count != t2.protesters.Count)
				{
					return t1.protesters.Count.CompareTo(t2.protesters.Count);
				}
				else if(t1.monetaryValue == t2.monetaryValue)
				{
					return FunkyEx.XZDist(transform.position, t1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, t2.transform.position));
				}
				else
				{
					return t2.monetaryValue.CompareTo(t1.monetaryValue);
				}
		
			case ProtesterSpawnPoint.ProtesterSpawnType.LowestValueUnprotestedTower:
			case ProtesterSpawnPoint.ProtesterSpawnType.LowestValueTower:
				
				if(t1.protesters.Count != t2.protesters.Count)
				{
					return t1.protesters.Count.CompareTo(t2.protesters.Count);
				}
				else if(t1.monetaryValue == t2.monetaryValue)
				{
					return FunkyEx.XZDist(transform.position, t1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, t2.transform.position));
				}
				else
				{
					// Ascending value, so the cheaper tower wins once counts tie.
					return t1.monetaryValue.CompareTo(t2.monetaryValue);
				}
				
			case ProtesterSpawnPoint.ProtesterSpawnType.NearestUnprotestedTower:
			case ProtesterSpawnPoint.ProtesterSpawnType.NearestTower:
				if(t1.protesters.Count != t2.protesters.Count)
				{
					return t1.protesters.Count.CompareTo(t2.protesters.Count);
				}
				
				return FunkyEx.XZDist(transform.position, t1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, t2.transform.position));
				
			case ProtesterSpawnPoint.ProtesterSpawnType.FurthestUnprotestedTower:
			
				if(t1.protesters.Count != t2.protesters.Count)
				{
					return t1.protesters.Count.CompareTo(t2.protesters.Count);
				}
				
				// The arguments are swapped, so the farthest tower ranks first.
				return FunkyEx.XZDist(transform.position, t2.transform.position).CompareTo(FunkyEx.XZDist(transform.position, t1.transform.position));
				
			case ProtesterSpawnPoint.ProtesterSpawnType.FurthestAntibioticsTower:
				
				AntibioticsTower at1 = t1 as AntibioticsTower;
				AntibioticsTower at2 = t2 as AntibioticsTower;
				
				// Antibiotics towers always rank ahead of other towers; within the same kind, the
				// fewest protesters then distance decide.
				if(at1 == null && at2 != null)
				{
					return 1;
				}
				else if(at1 != null && at2 == null)
				{
					return -1;
				}
				
				if(t1.protesters.Count != t2.protesters.Count)
				{
					return t1.protesters.Count.CompareTo(t2.protesters.Count);
				}
				
				return FunkyEx.XZDist(transform.position, t2.transform.position).CompareTo(FunkyEx.XZDist(transform.position, t1.transform.position));

			case ProtesterSpawnPoint.ProtesterSpawnType.NearestAntibioticsTower:
				
				AntibioticsTower at3 = t1 as AntibioticsTower;
				AntibioticsTower at4 = t2 as AntibioticsTower;
				
				if(at3 == null && at4 != null)
				{
					return 1;
				}
				else if(at3 != null && at4 == null)
				{
					return -1;
				}
				
				if(t1.protesters.Count != t2.protesters.Count)
				{
					return t1.protesters.Count.CompareTo(t2.protesters.Count);
				}
				
				return FunkyEx.XZDist(transform.position, t1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, t2.transform.position));
			}

			// Types not listed above rank by nearest distance.
			return FunkyEx.XZDist(transform.position, t1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, t2.transform.position));
		});
		return towerList[0];
	}
	
	
	/// <summary>
	/// Assumes currentWave is a valid index, which Tick checks first.
	/// </summary>
	public bool NoMoreSpawns()
	{
		if(lastSpawn >= waves[currentWave].protesterSpawns.Count)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Stops every sound that follows this transform, including the idle sound started in Start.
	/// </summary>
	void OnDisable()
	{
		MasterAudio.StopAllSoundsOfTransform(transform);
	}

	void OnDestroy()
	{
		MasterAudio.StopAllSoundsOfTransform(transform);
	}
}
