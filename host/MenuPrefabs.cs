// The prefabs that the title menu loads: MasterAudio and PersistentData.
using UnityEngine;

public static class MenuPrefabs
{
	public static GameObject MasterAudio() => Kit.Obj("MasterAudio", null, typeof(MasterAudio));

	public static GameObject PersistentData() => Kit.Obj("PersistentData");
}
