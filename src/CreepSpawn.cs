/*
 * One spawn entry; CreepWave groups entries by path, times spawnTime from that pen's start, and
 * sets both flags.
 */
using UnityEngine;

[System.Serializable]
public class CreepSpawn
{
	public CreepType creepType;
	public int spawnTime;
	public int path;
	public bool isLastCreep;
	public bool isGuaranteedBaby;
}
