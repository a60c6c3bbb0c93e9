/// <summary>
/// Ground kinds a FunQuad assigns; GridInfoContainer returns Regular where no quad covers a point.
/// </summary>
public enum CreepEnvironment
{
	None,
	Regular,
	Mud,
	Pasture,
	Plains,
	Water
}
