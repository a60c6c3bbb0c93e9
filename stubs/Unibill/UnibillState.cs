// Stand-in for Unibill's UnibillState: the result onBillerReady reports.
public enum UnibillState
{
	SUCCESS
}
