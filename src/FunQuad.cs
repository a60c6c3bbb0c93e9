/// <summary>
/// A rectangle of ground cells with one environment. Cells are 2 units apart with the grid
/// shifted by -1, so cell c spans x from c*2-1 to c*2+1 (top and height likewise along z).
/// </summary>
[System.Serializable]
public class FunQuad
{
	public int left;
	public int top;
	public int width;
	public int height;
	public CreepEnvironment environment;
}
