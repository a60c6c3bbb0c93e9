// A level, named by its id in PersistentData's level list.
using UnityEngine;

public static class LevelScene
{
	public static void Build(string levelId)
	{
		Kit.Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
	}
}
