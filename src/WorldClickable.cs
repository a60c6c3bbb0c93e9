/*
 * Forwards a click to the method named methodToCall on this GameObject's components, ignoring the
 * call when none has it.
 */
using UnityEngine;

public class WorldClickable : MonoBehaviour 
{
	public string methodToCall = "Clicked";

	public void OnClick()
	{
		SendMessage( methodToCall, SendMessageOptions.DontRequireReceiver);
	}
}
