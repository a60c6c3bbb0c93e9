// Stand-in for NGUI's UIWidget: holds its colour; draws nothing.
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;
}
