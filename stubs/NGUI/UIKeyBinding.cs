// Stand-in for NGUI's UIKeyBinding: when its key goes down, its own object gets OnPress(true); when the key comes up,
// OnPress(false), then OnClick, just as a tap would.
using UnityEngine;

public class UIKeyBinding : MonoBehaviour
{
	public KeyCode keyCode;
	bool pressed;

	void Update()
	{
		if (Input.GetKeyDown(keyCode))
		{
			pressed = true;
			gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		}
		if (Input.GetKeyUp(keyCode))
		{
			gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (pressed) gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			pressed = false;
		}
	}
}
