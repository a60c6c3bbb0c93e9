// The prefabs that a level loads through Resources: the heroes, Powerups/FatBomb, LivestockPenTrigger and RelocationCrate.
using UnityEngine;

public static class LevelPrefabs
{
}
