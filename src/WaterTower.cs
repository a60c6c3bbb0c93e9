/*
 * Runs a water tower that turns its gun and hose toward a target and, once aimed, sprays either
 * the CEO boss or a creep along with the other creeps in its cone. Each upgrade level has its own
 * list of WaterTowerTrigger volumes, and SetVisualMode enables only the list for the current
 * setting. RotateTurretCannon is the per-frame aiming step: it aims at ceoTarget only when
 * lastTarget is empty, and it fires once within 10 degrees. For every level the hose pivot is the
 * grandparent of lv1Triggers[0], so that list needs at least one entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WaterTower : Tower {

/// <summary>
/// Trigger volumes for each upgrade level; each one reports the creeps inside it through
/// containedCreeps.
/// </summary>
public List<WaterTowerTrigger> lv1Triggers;
public List<WaterTowerTrigger> lv2Triggers;
public List<WaterTowerTrigger> lv3Triggers;

/// <summary>
/// Greatest XZ distance from the hose pivot for cone hits at each level; a creep inside a trigger
/// but farther away than this is skipped.
/// </summary>
public float lv1Range = 20f;
public float lv2Range = 20f;
public float lv3Range = 20f;

	public override void
	SetVisualMode
	(int setting) {
		base.SetVisualMode(setting);

		// A setting outside 1 to 3 leaves every trigger disabled.
		for (int i = 0; i < lv1Triggers.Count; i++) {
			lv1Triggers[i].gameObject.SetActive(setting == 1);
		}
		for (int i = 0; i < lv2Triggers.Count; i++) {
			lv2Triggers[i].gameObject.SetActive(setting == 2);
		}
		for (int i = 0; i < lv3Triggers.Count; i++) {
			lv3Triggers[i].gameObject.SetActive(setting == 3);
		}
	}

public override void
RotateTurretCannon
() {
		if (!lastTarget && ceoTarget) {
			Vector3 targetPos = ceoTarget.projectileTarget.position;
			// Setting the target's y to the pivot's height limits the turn to yaw. The Lerp with
			// factor deltaTime*6 eases toward the target, so reaching the 10 degree test can take
			// several frames.
			targetPos.y = gunModels[0].transform.parent.position.y;
			gunModels[0].transform.parent.rotation =
				Quaternion.Lerp(gunModels[0].transform.parent.rotation, 
						Quaternion.LookRotation(targetPos - gunModels[0].transform.parent.position),
						Time.deltaTime*6f);

			AimHoseAtTarget(ceoTarget.transform);
			float rotScore =  Quaternion.Angle(gunModels[0].transform.parent.rotation,
						Quaternion.LookRotation(targetPos - gunModels[0].transform.parent.position));
			//	If we're aiming close enough to the target, start damaging it and break out
			if (rotScore < 10) {			
				AttackCEO();
				shootingTarget = false;
			}
		}
		else if (lastTarget != null) {
			Vector3 targetPos = lastTarget.projectileTarget.position;
			targetPos.y = gunModels[0].transform.parent.position.y;
			gunModels[0].transform.parent.rotation =
				Quaternion.Lerp(gunModels[0].transform.parent.rotation, 
						Quaternion.LookRotation(targetPos - gunModels[0].transform.parent.position),
						Time.deltaTime*6f);

			AimHoseAtTarget(lastTarget);
			float rotScore =  Quaternion.Angle(gunModels[0].transform.parent.rotation,
						Quaternion.LookRotation(targetPos - gunModels[0].transform.parent.position));
			//	If we're aiming close enough to the target, start damaging it and break out
			if (rotScore < 10) {			
				// Cone splash runs first and excludes the main target, which AttackCreep damages
				// right after.
				AttackCreepsInCone(lastTarget);
				AttackCreep();
				shootingTarget = false;
			}
		}
	}

private void
AimHoseAtTarget
(Creep targetCreep) {
		lv1Triggers[0].transform.parent.parent.LookAt(targetCreep.projectileTarget.position);
	}

private void
AimHoseAtTarget
(Transform target) {
		lv1Triggers[0].transform.parent.parent.LookAt(target.position);
	}

public void
AttackCEO
() {
		// A level outside 1 to 3 plays no sound but still fires.
		if (currentLevel == 1) { 
		if (!string.IsNullOrEmpty(shootSound1)) {
			JalvazoAudio.PlayAndForget(shootSound1, transform.position);
		}
		}
		else if (currentLevel == 2) {
		if (!string.IsNullOrEmpty(shootSound2)) {
			JalvazoAudio.PlayAndForget(shootSound2, transform.position);
		}
		}
		else if (currentLevel == 3) {
		if (!string.IsNullOrEmpty(shootSound3)) {
			JalvazoAudio.PlayAndForget(shootSound3, transform.position);
		}
		}
		lastShotTime = Time.time;
		// The projectile carries bossTarget instead of a creep, comes from PoolManager scaled to
		// 60, and is added to activeProjectiles with its attack time.
		ActiveProjectile ap = new ActiveProjectile{damage = CurrSettings.damagePerShot, damageType = CurrSettings.damageType,
													bossTarget = ceoTarget};
		ap.projectile = PoolManager.p.SpawnPooledObject(projectileType, projectileOrigin.position, Quaternion.identity);
		ap.projectile.transform.localScale = Vector3.one * 60f;
		ap.attackTime = Time.time;
		activeProjectiles.Add(ap);
	}


private void
AttackCreepsInCone
(Creep targetCreep) {
		// Creeps from every trigger of the current level are merged without duplicates, so a creep
		// inside two triggers is hit only once.
		List<Creep> creepsInArc = new List<Creep>();
		float attackRange = 0f;

		if (currentLevel == 1) { 
			for (int i = 0; i < lv1Triggers.Count; i++) {
				for (int j = 0; j < lv1Triggers[i].containedCreeps.Count; j++) {
					if (!creepsInArc.Contains(lv1Triggers[i].containedCreeps[j])) {
						creepsInArc.Add(lv1Triggers[i].containedCreeps[j]);
					}
				}
			}
			attackRange = lv1Range;
		}

		else if (currentLevel == 2) {
			for (int i = 0; i < lv2Triggers.Count; i++) {
				for (int j = 0; j < lv2Triggers[i].containedCreeps.Count; j++) {
					if (!creepsInArc.Contains(lv2Triggers[i].containedCreeps[j])) {
						creepsInArc.Add(lv2Triggers[i].containedCreeps[j]);
					}
				}
			}
			attackRange = lv2Range;
		}

		else if (currentLevel == 3) {
			for (int i = 0; i < lv3Triggers.Count; i++) {
				for (int j = 0; j < lv3Triggers[i].containedCreeps.Count; j++) {
					if (!creepsInArc.Contains(lv3Triggers[i].containedCreeps[j])) {
						creepsInArc.Add(lv3Triggers[i].containedCreeps[j]);
					}
				}
			}
			attackRange = lv3Range;
		}

		//	Don't count the target we're shooting at
		if (creepsInArc.Contains(targetCreep)) {		
			creepsInArc.Remove(targetCreep);
		}

		for (int i = 0; i < creepsInArc.Count; i++) {
			// With lv1Range 20, a creep in a trigger at an XZ distance of 15 from the pivot is
			// hit, and one at 25 is not. Splash always deals damagePerShot as DamageTypes.Drink.
			if (FunkyEx.XZDist(lv1Triggers[0].transform.parent.parent.position, creepsInArc[i].projectileTarget.position) <= attackRange) {
			GameManager.instance.particlePlayer.playParticleEffect(CurrSettings.projectileImpactEffect, 
														creepsInArc[i].projectileTarget, 0f);
				creepsInArc[i].ApplyDamage(CurrSettings.damagePerShot, DamageTypes.Drink);
				if (CurrSettings.projectileImpactSound != string.Empty) {
					JalvazoAudio.PlayAndForget(CurrSettings.projectileImpactSound, creepsInArc[i].projectileTarget);
				}
			}
		}
	}
}
