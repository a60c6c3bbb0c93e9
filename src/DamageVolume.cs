using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A trigger that hurts the livestock inside it each frame. Registration goes both ways, so a
/// creep leaving play removes itself through removeCreep.
/// </summary>
public class DamageVolume : MonoBehaviour
{
	public float damagePerSecond;
	public DamageTypes damageType;

	private List<Creep> creeps = new List<Creep>();

	private void Update()
	{
		for(int i = 0; i < creeps.Count; i++)
		{
			creeps[i].ApplyDamage(damagePerSecond * Time.deltaTime, damageType);
		}
	}

	private void OnTriggerEnter(Collider col)
	{
		CreepMesh creepMesh = col.GetComponent<CreepMesh>();
		if(creepMesh && creepMesh.myCreep && !creeps.Contains(creepMesh.myCreep))
		{
			creeps.Add(creepMesh.myCreep);
			creepMesh.myCreep.damageVolumes.Add(this);
		}
	}

	private void OnTriggerExit(Collider col)
	{
		CreepMesh creepMesh = col.GetComponent<CreepMesh>();
		if(creepMesh && creepMesh.myCreep)
		{
			creeps.Remove(creepMesh.myCreep);
			creepMesh.myCreep.damageVolumes.Remove(this);
		}
	}

	public void removeCreep(Creep c)
	{
		creeps.Remove(c);
	}
}
