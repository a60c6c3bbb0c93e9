// Stand-in for the gesture library's RotateInfo: a two-finger rotation step's size.
public class RotateInfo
{
	public float magnitude;
}
