using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Tracks which creeps are inside this tower's trigger collider; each creep also keeps a list of
/// the triggers it is inside.
/// </summary>
public class WaterTowerTrigger : MonoBehaviour {
	
	//creeps that are under my area of effect
	[System.NonSerialized]
	public List<Creep> containedCreeps = new List<Creep>();

	void Awake() {
		CapsuleCollider colliderCapsule = GetComponent<CapsuleCollider>();
		if(colliderCapsule != null) {
			// Scales the authored radius by the purchased nozzle upgrade once at spawn, so a value
			// of 1 leaves the range unchanged and 1.5 turns a radius of 4 into 6.
			colliderCapsule.radius *= PersistentData.data.PowerNozzle;
		}
		SphereCollider colliderSphere = GetComponent<SphereCollider>();
		if(colliderSphere != null) {
			colliderSphere.radius *= PersistentData.data.PowerNozzle;
		}
	}

	void OnTriggerEnter(Collider col) {
		CreepMesh creepMesh = col.GetComponent<CreepMesh>();
		if(!creepMesh) {
			return;
		}
		Creep creep = creepMesh.myCreep;
		if(creep == null) {
			return;
		}
		// Guards against duplicates when a creep has several colliders entering the same trigger.
		if(!containedCreeps.Contains(creep)) {
			containedCreeps.Add(creep);
		}
		if(creep.waterTowerTriggers==null) {
			return;
		}
		// This add is not guarded, so the creep's list holds this trigger once for each of its
		// colliders inside; OnTriggerExit counts them.
		creep.waterTowerTriggers.Add(this);
	}

	void OnTriggerExit(Collider col) {
		CreepMesh creepMesh = col.GetComponent<CreepMesh>();
		if(!creepMesh) {
			return;
		}
		Creep creep = creepMesh.myCreep;
		// A null creep is looked up here before the null check below and is never contained. The
		// creep stays while the trigger is still listed for another of its colliders.
		if(containedCreeps.Contains(creep) && creep.waterTowerTriggers.IndexOf(this) == creep.waterTowerTriggers.LastIndexOf(this)) {
			containedCreeps.Remove(creep);
		}
		if(creep==null) {
			return;
		}
		if(creep.waterTowerTriggers==null) {
			return;
		}
		creep.waterTowerTriggers.Remove(this);
	}
	
	//the creep died
	public void removeCreep(Creep c) {
		containedCreeps.Remove(c);
	}
}
