/// <summary>
/// States of a tower spot, from Empty through building, placed, moving, Removing.
/// </summary>
public enum TowerState
{
	Empty,
	Building,
	TowerPlaced,
	MovingTo,
	Removing
}
