/*
 * Holds one scene's level settings and drives wave progress. Initialize loads goals, links each
 * start building to its path, prepares the first wave and starts the music. newWave then advances
 * currentWave and re-initialises spawn points and path counters. The remaining methods answer
 * spatial queries against the creep paths, for tap selection and nearest-path lookups.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {
	
	public enum FarmShift {
		firstShift,
		secondShift
	}
	
	/// <summary>
	/// These lists are not serialized, so they hold nothing from the scene file; newWave and
	/// FindNearestProtesterSpawnPoint iterate them.
	/// </summary>
	[System.NonSerialized]
	public List<ProtesterSpawnPoint> protesterSpawnPoints;
	
	[System.NonSerialized]
	public List<UfoSpawnPoint> ufoSpawnPoints;

	public string musicString = "01_Modesto_Lvl01_demo02";
	public string locationID;
	public FarmShift whichShift;
	public int startingMurderbux;
	public bool allowDeathTower;
	public Vector3 cameraMinimumPosition;
	public Vector3 cameraMaximumPosition;
	public int penCostPerSqUnit = 3;
	
	public LevelGoals levelGoals;
	public List<CreepPath> paths;
	public List<StartBuilding> startBuildings;
	public Slaughterhouse slaughterhouse;

	public bool allowHormoneTower = true;
	public bool allowCornFeedTower = true;
	public bool allowWaterTower = true;
	public bool allowAntiBioTower = true;
	public bool allowLivestockPen = true;
	public bool allowProdder = true;
	public bool allowGenetoCannon = true;
	public bool allowFlakTower = true;
	public bool allowRelocate = true;
	public bool allowSecurity = true;
	public bool allowDragger = true;
	public bool allowMeatletCrew = true;
	public int maxMurderBuxForEarlyRelease = 100;
	
	public bool startWithDraggers = false;
	public bool startWithMeatletCrew = false;
	public CreepWave[] funWaves;
	public int currentWave = 0;
	[System.NonSerialized]
	public float waveEndTime = 0f;
	public float betweenWavesDelay = 0f;
	
	public int[] star1stCompletionGold;
	public int[] starSubsequentCompletionGold;
	
	public Spline farmHeroSpline;
	public FatCatCEO bossMan;
	
	private int startingPopupIndex = 0;
	
	/// <summary>
	/// Setting pathId = i ties start building i to paths[i], which closestPath relies on. The first
	/// wave is read as funWaves[0], so funWaves must not be empty. DragginCrew and Meatmobile
	/// levels are reset to 0 for the new level.
	/// </summary>
	public void Initialize() {

		levelGoals = PersistentData.data.GetLevelGoals(Application.loadedLevelName);


		DragginCrew.level = 0;
		Meatmobile.level = 0;
		
		
		for (int i = 0; i < startBuildings.Count; i++) {
			startBuildings[i].pathId = i;
			startBuildings[i].Initialize();
			startBuildings[i].PrewarmNextWave(funWaves[0]);
		}
		
		foreach (CreepWave cw in funWaves) {
			cw.PreInit();
		}
		if (startWithDraggers) {
			slaughterhouse.InitializeDragginCrew();
		}
		
		
		JalvazoAudio.StopMusic();
		JalvazoAudio.PlayMusic(musicString);
	}
	
	/// <summary>
	/// Prewarms wave currentWave+1, so it is meant to run before newWave increments the counter and
	/// needs that index to exist.
	/// </summary>
	public void PrewarmNextWave() {
		foreach (StartBuilding sb in startBuildings) {
			sb.PrewarmNextWave(funWaves[currentWave+1]);
		}
	}
	
	/// <summary>
	/// Distances are measured on the XZ plane only. A single spawn point is returned directly; with
	/// several, the nearest wins and ties keep the earlier one. An empty list logs an error and
	/// returns null.
	/// </summary>
	public ProtesterSpawnPoint FindNearestProtesterSpawnPoint(Vector3 pos) {
		List<float> distsToProtSpawnPoints = new List<float>();
		for (int i = 0; i < protesterSpawnPoints.Count; i++) {
			distsToProtSpawnPoints.Add(pos.XZDist(protesterSpawnPoints[i].transform.position));
		}
		
		if (protesterSpawnPoints.Count==1) {
			return protesterSpawnPoints[0];
		}
		if (protesterSpawnPoints.Count > 1) {
			int minIndex = -1;
			float minDist = 999999;
			for (int i = 0; i < protesterSpawnPoints.Count; i++) {
				if (distsToProtSpawnPoints[i] < minDist) {
					minIndex = i;
					minDist = distsToProtSpawnPoints[i];
				}
			}
			return protesterSpawnPoints[minIndex];
		}



		Debug.LogError("yo morgan you gotta add protester spawn points if you wanna spawn protesters!!");
		return null;
	}
	
	public void newWave() {
		// Incrementing first means the spawn points are initialised with the new wave number. With
		// 5 waves, the final-wave label fades up when currentWave becomes 4.
		currentWave++;

		for (int i = 0; i < protesterSpawnPoints.Count; i++) {
			protesterSpawnPoints[i].Init(currentWave);
		}
		
		for (int i = 0; i < ufoSpawnPoints.Count; i++) {
			ufoSpawnPoints[i].Init(currentWave);
		}

		for (int i = 0; i < paths.Count; i++) {
			paths[i].resetNumAnimalsThisWave();
		}
		
		if (!GameManager.instance.showedFinalWave && currentWave+1 == funWaves.Length) {
			GameManager.instance.uiManager.FadeUpFinalWaveLabel();
		}
		
		GameManager.instance.resetMurderBuxRewardForEarlyRelease();
	}
	
	/// <summary>
	/// Only paths closer than distanceToTapPath + 1 qualify, and the nearest of those wins. If none
	/// qualifies, null is returned.
	/// </summary>
	public CreepPath pathClicked(Vector3 point) {
		float distanceBetweenInputAndPath = PersistentData.data.distanceToTapPath+1;

		CreepPath whichPath = null;
		for (int i =0; i < paths.Count; i++) {
			float test =paths[i].distanceFromPath(point);
			if (test < distanceBetweenInputAndPath) {
				whichPath = paths[i];
				distanceBetweenInputAndPath = test;
			}
		}
		return whichPath;
	}

	/// <summary>
	/// A distance of -1 means no candidate yet, so with no paths the input point is returned
	/// unchanged.
	/// </summary>
	public Vector3 closestPointOnPaths(Vector3 point) {
		float closestDistances = -1;
		Vector3 closestPoint = point;
		CreepPath pat = null;
		for (int i =0; i < paths.Count; i++) {

			int splineNum;
			float splinePos;
			Vector3 closestPointTemp = paths[i].closestPointOnPath(point,out splineNum, out splinePos);
			float test =Vector3.Distance(point,closestPointTemp);

			if (closestDistances == -1 || test < closestDistances) {
				pat = paths[i];
				closestDistances = test;
				closestPoint = closestPointTemp;
			}
		}
		return closestPoint;
	}
	
	/// <summary>
	/// Checks only the paths of start buildings that are not deactivated, and returns the winning
	/// path's spline number and position through the out parameters. If every building is
	/// deactivated, it returns null with both outputs 0.
	/// </summary>
	public CreepPath closestPath(Vector3 point, out int splineNum, out float splinePos) {
		splinePos = 0;
		splineNum = 0;
		float closestDistances = -1;
		Vector3 closestPoint = point;
		CreepPath pat = null;
		for (int i = 0; i < startBuildings.Count; i++) {
			if (startBuildings[i].deactivated) {
				continue;
			}
			CreepPath path = paths[startBuildings[i].pathId];
			float lilsplinePos;
			int lilsplineNum;
			Vector3 closestPointTemp = path.closestPointOnPath(point,out lilsplineNum, out lilsplinePos);
			float test =Vector3.Distance(point,closestPointTemp);
			
			if (closestDistances == -1 || test < closestDistances) {
				pat = path;
				closestDistances = test;
				closestPoint = closestPointTemp;
				splineNum = lilsplineNum;
				splinePos = lilsplinePos;
			}
		}
		return pat;
	}
}
