/*
 * Loads the level named in levelToLoad asynchronously and animates a loading label until it is
 * done. Start sets isPad from the aspect ratio, sends the first load of the session to menuLevel,
 * frees unused assets, picks a random tip, then starts the load and the load coroutine.
 */
using UnityEngine;
using System.Collections;

public class LoadScreen : MonoBehaviour
{
	public static bool firstLoaded = false;
	public static bool returningToLevelSelect = false;
	public UILabel loadingText;
	public UILabel tipText;
	AsyncOperation loader;
	public int seq = 0;
	public bool isPad = false;
	public static string levelToLoad = "TitleScreen_01";
	public static string levelToFocusOn = "TitleScreen_01";
	public static string menuLevel = "TitleScreen_01";
	string loadingString = "LOADING";
	public string[] tips;
	IEnumerator Start()
	{
		// An aspect ratio below 1.4 counts as a pad: 1024x768 gives 1.33, so true; 1920x1080 gives
		// 1.78, so false.
		if ((float)Screen.width/(float)Screen.height < 1.4f)
		{
			isPad = true;
		}
		else
		{
			isPad = false;
		}
		
		if (!firstLoaded)
		{
			firstLoaded = true;
			levelToLoad = menuLevel;
		}	
		
		// clean up memory so we don't run out when loading the next level
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		Application.runInBackground = true;
		loader = Application.LoadLevelAsync(levelToLoad);

		loadingString = Language.Get("loading","General Strings");
		
		tipText.text = Language.Get(tips[UnityEngine.Random.Range(0, tips.Length)],"Loading Screen Hints");
		
		yield return StartCoroutine("load");
	}
	
	IEnumerator load()
	{
		// loop while we are not finished loading
		while (!loader.isDone)
		{
			// seq runs 1, 2, 0 and repeats, so the label shows two, three, then one dot, changing
			// every 0.2 seconds.
			seq++;
			if (seq == 3)
			{
				seq = 0;
			}
			if (seq == 0)
			{
				loadingText.text = loadingString + ".";
			}
			else
			if (seq == 1)
			{
				loadingText.text = loadingString + "..";
			}
			else
			{
				loadingText.text = loadingString + "...";
			}
			
			yield return new WaitForSeconds(0.2f);
		}
	}
}
