/*
 * Turns its GameObject on or off at Start according to where it runs: in the editor the editor
 * flag decides, otherwise the mobile flag applies on Android or iPhone and the PC flag on Windows,
 * macOS or Linux players.
 */
using UnityEngine;


public class SetActiveForPlatform : MonoBehaviour {

	public bool ActiveForMobile= false;
	public bool ActiveInEditor = true;
	public bool ActiveForPC = true;
	
	void Start () {
	SetActiveStateForRuntimePlatform();
	}
	
	private void SetActiveStateForRuntimePlatform() {
		
		// Platforms matching neither check leave the object's active state unchanged.
		if(Application.isEditor){
				gameObject.SetActive(ActiveInEditor);
				return;
		}
		
		if(IsMobilePlatform()) {
			gameObject.SetActive(ActiveForMobile);
		}else if(IsDesktopPlatform()) {
	        gameObject.SetActive(ActiveForPC);
		}
		
	}

	private bool IsMobilePlatform() {
		return Application.platform == RuntimePlatform.Android || 
				Application.platform == RuntimePlatform.IPhonePlayer;		
	}
	
	private bool IsDesktopPlatform() {
		return Application.platform == RuntimePlatform.WindowsPlayer || 
				Application.platform == RuntimePlatform.OSXPlayer ||
				Application.platform == RuntimePlatform.LinuxPlayer;		
	}
}
