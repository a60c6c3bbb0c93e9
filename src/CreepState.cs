/// <summary>
/// Where a livestock animal is and what is happening to it.
/// </summary>
public enum CreepState
{
	InStartingPen,
	InOuterPen,
	WalkingOnPath,
	Draggin,
	FlippingOut,
	BeingReturnedToPath,
	BeingReturnedToPathFromPen,
	BeingAbducted,
	BeingDropped,
	GonnaExplode,
	Dead,
	AbductedOrRotten
}
