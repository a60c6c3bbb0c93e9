// Stand-in for NGUI's EventDelegate: a callback set in the scene (a component and its method's name), run when its widget changes.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list) if (d.target != null) d.target.SendMessage(d.methodName);
	}
}
