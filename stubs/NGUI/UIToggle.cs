// Stand-in for NGUI's UIToggle: holds its value, which starts as startsActive; current is the toggle whose change is being handled (set by whoever changes it).
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public bool startsActive;
	public bool value;

	void Start()
	{
		value = startsActive;
	}
}
