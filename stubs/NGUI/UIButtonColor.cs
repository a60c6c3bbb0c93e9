// Stand-in for NGUI's UIButtonColor: holds a button's normal and pressed colours.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color pressed = new Color(0.7f, 0.7f, 0.7f, 1f);
}
