// Stand-in for NGUI's UIButtonMessage: the scene component that, on a click, sends functionName
// to target (itself when unset) with the clicked GameObject as the argument.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
