// Stand-in for the gesture library's SwipeInfo: a finished swipe's direction.
using UnityEngine;

public class SwipeInfo
{
	public Vector2 direction;
}
