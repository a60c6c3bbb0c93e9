// Stand-in for NGUI's UIToggle: holds its value, which starts as startsActive; current is the toggle whose change is being handled (set by whoever changes it, who then runs onChange).
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public System.Collections.Generic.List<EventDelegate> onChange = new System.Collections.Generic.List<EventDelegate>();
	public bool startsActive;
	public bool value;

	void Start()
	{
		value = startsActive;
	}
}
