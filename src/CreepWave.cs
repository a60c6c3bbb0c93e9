/*
 * Schedules a wave's creep spawns per pen, meaning per path index, and releases them as time
 * passes. PreInit must run first: it sizes the per-pen arrays from the level's path count, splits
 * spawns into per-pen lists in their original order, marks each pen's latest-timed entry as its
 * last creep, and may flag one such entry as a guaranteed baby. Init starts every pen's clock, or
 * one pen's through Init(int), and Tick then fires each entry whose time has passed since its pen
 * started, advancing a per-pen cursor. NoMoreSpawns reports when every cursor has reached the end
 * of its list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CreepWave
{
	public List<CreepSpawn> spawns;
	
	private int lastSpawn = 0;
	/// <summary>
	/// Per-pen cursor: the index in penSpawns[i] of the next entry to fire.
	/// </summary>
	private int[] lastSpawns;

	private float waveStartTime;

	/// <summary>
	/// Time.time at which each pen began; -1 marks a pen not yet started, which Tick skips.
	/// </summary>
	private float[] penStartTimes;

	private List<List<CreepSpawn>> penSpawns;
	public void PreInit()
	{

		penStartTimes = new float[GameManager.instance.levelManager.paths.Count];
		int[] lastCreepIndices = new int[GameManager.instance.levelManager.paths.Count];
		float[] lastCreepTimes = new float[GameManager.instance.levelManager.paths.Count];
		for(int i = 0; i < lastCreepTimes.Length; i++)
		{
			lastCreepTimes[i] = -1f;
			lastCreepIndices[i] = -1;
		}
		
		lastSpawns = new int[GameManager.instance.levelManager.paths.Count];


		penSpawns = new List<List<CreepSpawn>>();
		for(int i = 0; i < penStartTimes.Length; i++)
		{
			penStartTimes[i] = -1f;
			lastSpawns[i] = 0;	
			penSpawns.Add(new List<CreepSpawn>());
			for(int j = 0; j < spawns.Count; j++)
			{
				
				if(spawns[j].path == i)
				{
					// Strict > keeps the first entry on a tie, e.g. times 5, 8, 8 mark index 1 as
					// the last creep.
					if(spawns[j].spawnTime > lastCreepTimes[i])
					{
						lastCreepTimes[i] = spawns[j].spawnTime;
						// Index within the pen's list, not within spawns: Count is the position
						// the entry is about to take.
						lastCreepIndices[i] = penSpawns[i].Count;
					}

					penSpawns[i].Add(spawns[j]);
				}
			}
		}


		//Choose a pen to guarantee a baby chick
		if(PersistentData.data.Cherub && System.Array.Exists(lastCreepIndices, index => index >= 0))
		{

			int babyPen = Random.Range(0, penSpawns.Count);
			// Picks only pens that have spawns; a wave with no spawns in any pen has no baby.
			while(lastCreepIndices[babyPen] < 0)
			{
				babyPen = Random.Range(0, penSpawns.Count);
			}
			penSpawns[babyPen][lastCreepIndices[babyPen]].isGuaranteedBaby = true;

		}


		// Runs after the baby pick; the flags are set on the shared CreepSpawn objects, so the
		// entries in spawns carry them too.
		for(int i = 0; i < lastCreepIndices.Length; i++)
		{
			if(lastCreepIndices[i] >= 0)
			{
				penSpawns[i][lastCreepIndices[i]].isLastCreep = true;
			}
		}
	}

	public void Init(bool instaStart = false)
	{
		for(int i = 0; i < lastSpawns.Length; i++)
		{
			// Pens already started through Init(int) keep their original start time.
			if(penStartTimes[i] == -1)
			{
					penStartTimes[i] = Time.time;
			}
		}

		// Ticks at once so entries with spawnTime 0 fire immediately.
		Tick();
		for(int i = 0; i < GameManager.instance.levelManager.startBuildings.Count; i ++)
		{
			if(GameManager.instance.levelManager.startBuildings[i].deactivated)
			{
				continue;
			}
		}
	}

	public void Init(int pathToInit)
	{
		// A repeat call for an already started pen does nothing.
		if(penStartTimes[pathToInit] == -1)
		{
			penStartTimes[pathToInit] = Time.time;
			Tick (); // Spawn that first animal
		}

	}
	
	public void Tick()
	{
		if(NoMoreSpawns())
		{
			return;
		}

		for(int i = 0; i < lastSpawns.Length; i++)
		{
			if(penStartTimes[i] == -1)
			{
				continue;
			}
			int j = lastSpawns[i];
			float passedTime = Time.time - penStartTimes[i];
			// Spawns fire in list order within a pen. The loop stops at the first one not yet due,
			// so an earlier-timed entry listed after it waits for it instead of being skipped.
			for(; j < penSpawns[i].Count; j++)
			{
				
				if(passedTime >= penSpawns[i][j].spawnTime)
				{
					// j == 0 is the pen's first entry, so the notification plays once per pen, at
					// the start building with the same index.
					if(j == 0)
					{
						JalvazoAudio.PlayAndForget("WaveNotification-NEW", GameManager.instance.levelManager.startBuildings[i].transform.position);
					}
					// The entry's own path equals i here, because PreInit grouped entries by it.
					GameManager.instance.SpawnCreep((int)penSpawns[i][j].creepType,penSpawns[i][j].path, penSpawns[i][j].isLastCreep, penSpawns[i][j].isGuaranteedBaby);
					lastSpawns[i] = j+1;
				}
				else
				{
					break;
				}

				
			}
			
		}
	}

	public bool NoMoreSpawns()
	{
		for(int i = 0; i < lastSpawns.Length; i++)
		{
			// A pen not yet started still has entries left, so this stays false until every pen
			// has fired its whole list.
			if(lastSpawns[i] < penSpawns[i].Count)
			{

				return false;
			}
		}
		return true;
	}
}
