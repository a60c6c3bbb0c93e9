// The game's scenes, built by name as Application.LoadLevel asks: engine scene files are not written, each scene is a method.
using UnityEngine;

public static class Scenes
{
	// The first scene in the build: the loading screen, which sends the first load to the title menu.
	public const string First = "LoadingLand";

	public static void Load(string name)
	{
		switch (name)
		{
			case "LoadingLand": LoadingScene.Build(); break;
			case "TitleScreen_01": TitleScene.Build(); break;
			default: LevelScene.Build(name); break;
		}
	}
}
