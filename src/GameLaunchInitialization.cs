/*
 * Static flags are shared by every instance, so the social platform setup and platform settings
 * run only on the first Awake. Authentication and the billing helper likewise run only on the
 * first Start, whichever instance triggers them.
 */
using UnityEngine;

public class GameLaunchInitialization : MonoBehaviour
{
	static bool FirstStartCall;
	
	static bool FirstAwakeCall = false;
	
	private void Awake ()
	{
		if (!FirstAwakeCall) {
			FirstAwakeCall = true;
			FirstAwake();
		}
	}
	
	private void Start ()
	{
		if (!FirstStartCall)
		{
			FirstStartCall = true;
			FirstStart();
		}
	}
	
	private void FirstAwake ()
	{
		Debug.Log("FirstAwake");
				
		SocialPlatformHelper.InitializeSocialPlatform();
		
		OptimizePlatformSettings();
	}
	
	private void FirstStart ()
	{
		Debug.Log("FirstStart");
		
		SocialPlatformHelper.Authenticate();
		
		UnibillHelper.StaticInitializer();
	}
	
	private void OptimizePlatformSettings()
	{
		switch (Application.platform) {
		case RuntimePlatform.Android:
			break;
		case RuntimePlatform.IPhonePlayer:
			break;
		}
	}
}
