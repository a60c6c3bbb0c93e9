// Stand-in for the gesture library's DragInfo: one drag step.
using UnityEngine;

public class DragInfo
{
	public Vector2 delta;
	public int index;
	public bool isMouse;
}
