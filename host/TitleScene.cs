// "TitleScreen_01": the title menu and every menu screen it opens.
using UnityEngine;

public static class TitleScene
{
	public static void Build()
	{
		Kit.Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
	}
}
