/*
 * Wraps one or more splines as a creep path. The geometry queries find the nearest distance or
 * point across all splines, and the point query keeps results away from the path's two ends.
 * animalsOnPath lists the live creeps on this path and, as a side effect, recomputes the current
 * and potential meat totals, which showInfo and Update then print on the start building and
 * slaughterhouse. A per-wave counter tracks the animals sent down the path.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Creep path.
/// </summary>
public class CreepPath : MonoBehaviour {
	private const float minDistFromPathStart = 6;
	private const float minDistanceFromPathEnd = 10;
	[System.NonSerialized] public Spline mySpline;
	public Spline[] splines;
	public StartBuilding myStartBuilding;
	private int numAnimalsThisWave = 0;
	private int iterations = 10;
	private bool isShowingInfo;
	private int totalMeat;
	private int potentialMeat;

	#region Init
	void Awake() {
		mySpline = GetComponent<Spline>();
		// With no splines assigned, the object's own Spline becomes the single path segment.
		if(splines.Length == 0) {
			splines = new Spline[1];
			splines[0] = mySpline;
		}
	}
	#endregion

	#region Update
	void Update() {
		if (isShowingInfo) {
			List<Creep> animals = animalsOnPath();
			myStartBuilding.showHelperInfo(animals.Count + "/" + numAnimalsThisWave);
			GameManager.instance.levelManager.slaughterhouse.showInfo(totalMeat + "/" + potentialMeat);
		}
	}
	#endregion
	#region Calcs
	public float distanceFromPath(Vector3 point) {
		// -1 marks that no spline has been measured yet; if the array is empty, it is returned as
		// is.
		float retVal = -1;
		for(int i = 0; i < splines.Length; i++) {
			float paramAlongSpline = splines[i].GetClosestPointParam(point, iterations);
			Vector3 closestPointOnSpline = splines[i].GetPositionOnSpline(paramAlongSpline);
			float dist = Vector3.Distance(closestPointOnSpline, point);

			if(retVal == -1 || dist < retVal) {
				retVal = dist;
			}
		}
		return retVal;
	}
	public Vector3 closestPointOnPath(Vector3 point, out int splineNum, out float posOnSpline) {
		float retVal = -1;
		splineNum = 0;
		posOnSpline = 0;
		Vector3 closestPoint = Vector3.zero;
		for(int i = 0; i < splines.Length; i++) {
			float minPointAlongSpline = 0;
			float maxPointAlongSpline = 1;
			if (i == 0) {
			//limit how far along the first spline
				float splineLength = splines[0].Length;
				// Turns the 6-unit margin into a parameter: a first spline 60 long starts its
				// search at 0.1.
				minPointAlongSpline = minDistFromPathStart / splineLength;
			}
			// A single spline is both first and last, so both limits apply to it.
			if (i == splines.Length-1) {
			//limit how far along the last spline
				float splineLength = splines[i].Length;
				// The same applies at the end: a last spline 50 long stops its search at 1 - 10/50
				// = 0.8.
				maxPointAlongSpline = 1f - (minDistanceFromPathEnd / splineLength);
			}

			float paramAlongSpline = splines[i].GetClosestPointParam(point, iterations, minPointAlongSpline, maxPointAlongSpline);
			Vector3 closestPointOnSpline = splines[i].GetPositionOnSpline(paramAlongSpline);

			float dist = Vector3.Distance(closestPointOnSpline, point);

			// Strict less-than keeps the earlier spline on ties, and splineNum and posOnSpline
			// report the winning spline.
			if(retVal == -1 || dist < retVal) {
				splineNum = i;
				posOnSpline = paramAlongSpline;
				retVal = dist;
				closestPoint = closestPointOnSpline;
			}
		}

		return closestPoint;
	}
	#endregion
	#region Animals
	public List<Creep> animalsOnPath() {
		// The totals are rebuilt on every call, so the displayed meat figures are only as fresh as
		// the last call.
		totalMeat = 0;
		potentialMeat = 0;

		List<Creep> retVal = new List<Creep>();
		for(int i = 0; i < GameManager.instance.creepsInPlay.Count; i++) {
			// Creeps that are flipping out or dead are left out of both the list and the meat
			// totals.
			if(GameManager.instance.creepsInPlay[i].creepState == CreepState.FlippingOut) {
				continue;
			}
			if(GameManager.instance.creepsInPlay[i].isDead()) {
				continue;
			}
			if(GameManager.instance.creepsInPlay[i].myPath == this) {
				retVal.Add(GameManager.instance.creepsInPlay[i]);
				totalMeat += GameManager.instance.creepsInPlay[i].GetMeatReward();
				potentialMeat += GameManager.instance.creepsInPlay[i].GetPotentialMeatReward();
			}
		}
		return retVal;
	}
	#endregion

    public void showInfo() {
        isShowingInfo = true;
        // Called before the slaughterhouse text is built so that totalMeat and potentialMeat are
        // current.
        List<Creep> animals = animalsOnPath();
        for (int i = 0; i < animals.Count; i++) {
            animals[i].showInfo();
        }
        for (int i = 0; i < GameManager.instance.towerPlacements.Count; i++) {
            Tower t = GameManager.instance.towerPlacements[i].myTower;
            if (t != null) {
                if (t.ableToReach(this)) {
                    t.showInfo(false);
                }
            }
        }
        myStartBuilding.showHelperInfo(animals.Count + "/" + numAnimalsThisWave);
        GameManager.instance.levelManager.slaughterhouse.showInfo(totalMeat + "/" + potentialMeat);
    }
    public void hideInfo() {
        isShowingInfo = false;
        List<Creep> animals = animalsOnPath();
        for (int i = 0; i < animals.Count; i++) {
            animals[i].hideInfo();
        }
        for (int i = 0; i < GameManager.instance.towerPlacements.Count; i++) {
            Tower t = GameManager.instance.towerPlacements[i].myTower;
            if (t != null) {
                if (t.ableToReach(this)) {
                    // A tower whose base is selected keeps its info shown when the path's info is
                    // hidden.
                    if (null != t.myBase) {
                        if (t.myBase.isSelected) {
                            continue;
                        }
                    }
                    t.hideInfo();
                }
            }
        }
        myStartBuilding.hideHelperInfo();
        GameManager.instance.levelManager.slaughterhouse.hideInfo();
    }

    #region NumAnimals
    public void incrementNumAnimals() {
		numAnimalsThisWave++;
	}
	public void resetNumAnimalsThisWave() {
		numAnimalsThisWave = 0;
	}
	public int getNumAnimalsThisWave() {
		return numAnimalsThisWave;
	}
	#endregion
}
