/// <summary>
/// The kind of livestock. Its value indexes GameManager.creepPrefabs.
/// </summary>
public enum CreepType
{
	Pig = 0,
	Chicken = 1,
	Cow = 2
}
