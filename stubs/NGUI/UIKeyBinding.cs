// Stand-in for NGUI's UIKeyBinding: holds the key bound to its button.
using UnityEngine;

public class UIKeyBinding : MonoBehaviour
{
	public KeyCode keyCode;
}
