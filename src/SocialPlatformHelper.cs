/*
 * Social-platform calls with empty bodies; the achievement UI call always returns false.
 */
using UnityEngine;

public class SocialPlatformHelper
{
	
	public static bool ShowCurrentSocialPlatformAchievementUI()
	{

		return false;
	}
	public static void InitializeSocialPlatform()
	{
	}
	
	public static void Authenticate()
	{
	}
}
