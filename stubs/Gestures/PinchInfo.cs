// Stand-in for the gesture library's PinchInfo: a pinch step's size.
public class PinchInfo
{
	public float magnitude;
}
