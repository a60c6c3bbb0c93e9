/*
 * Tower that plays the current level's catapult animation, then attacks 0.35 s later;
 * waitingToShoot blocks repeat triggers until that attack runs.
 */
using System.Collections.Generic;
using UnityEngine;


public class AntibioticsTower : Tower {

	public List<Transform> catapults;

	override public void RotateTurretCannon () {

		if (!waitingToShoot) {
			catapults[currentLevel-1].parent.animation.Play();
			Invoke ("FunAttack", 0.35f);

			waitingToShoot = true;
		}
	}

	void FunAttack () {
		AttackCreep();
		shootingTarget = false;
		waitingToShoot = false;
	}

	bool waitingToShoot;
}
