/*
 * A close button: a click plays the cancel sound and deactivates turnMeOff.
 */
using UnityEngine;

public class MainMenuGenericX : MonoBehaviour {
	public GameObject turnMeOff;
	
	void OnClick()
	{
		JalvazoAudio.PlayAndForget("HUDCancelBack");
		
		turnMeOff.SetActive(false);
	}
	
}
