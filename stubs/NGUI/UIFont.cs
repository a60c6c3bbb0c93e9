// Stand-in for NGUI's UIFont: holds its bitmap font data.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public BMFont bmFont = new BMFont();
}
