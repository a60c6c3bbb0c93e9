// Stand-in for the touch-gesture library's Gesture: its static events, raised by the host or a test by invoking them
// (e.g. Gesture.onPinchE?.Invoke(new PinchInfo { magnitude = 5 })).
using System;

public static class Gesture
{
	public static Action<DragInfo> onDraggingStartE, onDraggingE, onMFDraggingE;
	public static Action<SwipeInfo> onSwipeEndE;
	public static Action<PinchInfo> onPinchE;
	public static Action<RotateInfo> onRotateE;
}
