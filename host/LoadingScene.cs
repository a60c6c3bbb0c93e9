// "LoadingLand": the launch objects and the loading screen, which loads LoadScreen.levelToLoad.
using UnityEngine;

public static class LoadingScene
{
	public static void Build()
	{
		Kit.Obj("GameLaunchInitialization", null, typeof(GameLaunchInitialization));
		Kit.Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		LoadScreen screen = Kit.Add<LoadScreen>("LoadScreen");
		screen.loadingText = Kit.Label("LoadingText", screen.transform);
		screen.tipText = Kit.Label("TipText", screen.transform);
		screen.tips = new[] { "tip1", "tip2", "tip3" };
	}
}
