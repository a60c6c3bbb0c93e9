/*
 * A pooled, spinning cloud that damages every creep inside its trigger with Antibiotics until its
 * lifetime runs out. Trigger events keep two lists in step: the cloud's creeps and each creep's
 * deathClouds. On expiry the cloud unlinks both lists before returning to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeathCloud : PooledObject {
	public float damagePerSecond;
	public float lifetime;
	[System.NonSerialized] public float startTime;
	public float rotationSpeed;
	[System.NonSerialized] public List<Creep> gotMyCreps = new List<Creep>();
	
	#region Update
	public override void Tick() {
		transform.Rotate(0, Time.deltaTime * rotationSpeed, 0);
		// Expires once lifetime seconds have passed since startTime; for example, a startTime of
		// 10 with a lifetime of 3 expires after time 13.
		if (Time.time - lifetime > startTime) {
			for (int i = 0; i < gotMyCreps.Count; i++) gotMyCreps[i].deathClouds.Remove(this);
			gotMyCreps.Clear();
			ReturnToPool();
			return;
		}
		// When clouds overlap, whichever ticks first this frame damages the creep and stamps the
		// frame, and later clouds skip it.
		for (int i = 0; i < gotMyCreps.Count; i++) {
			if (gotMyCreps[i].lastDeathCloudFrame == Time.frameCount) {
			//Only get hit once per frame
				continue;
			}
			gotMyCreps[i].ApplyDamage((-damagePerSecond) * Time.deltaTime, DamageTypes.Antibiotics);
			gotMyCreps[i].lastDeathCloudFrame = Time.frameCount;
		}
	}
	#endregion
	
	#region Triggers
	void OnTriggerEnter(Collider collider) {
		CreepMesh creepMesh = collider.GetComponent<CreepMesh>();
		if (creepMesh) {
			Creep creep = creepMesh.myCreep;
			if (creep) {
				gotMyCreps.Add(creep);
				creep.deathClouds.Add(this);
			}
		}
	}
	void OnTriggerExit(Collider collider) {
		CreepMesh creepMesh = collider.GetComponent<CreepMesh>();
		if (creepMesh) {
			Creep creep = creepMesh.myCreep;
			if (creep) {
				gotMyCreps.Remove(creep);
				creep.deathClouds.Remove(this);
			}
		}
	}
	public void removeCreep(Creep c) {
		gotMyCreps.Remove(c);
	}
	#endregion
}
