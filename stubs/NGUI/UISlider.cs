// Stand-in for NGUI's UISlider: holds its value (0..1) and the onChange callbacks, which whoever moves it runs.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float value = 1f;
	public System.Collections.Generic.List<EventDelegate> onChange = new System.Collections.Generic.List<EventDelegate>();
}
