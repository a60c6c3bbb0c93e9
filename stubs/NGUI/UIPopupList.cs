// Stand-in for NGUI's UIPopupList: holds its items and selected value; current is the list whose change is being handled (set by whoever changes it, who then runs onChange).
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<string> items = new List<string>();
	public string value;
}
