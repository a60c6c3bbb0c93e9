// Stand-in for UnityEngine.Resources (Unity 4 API): loads the host's named prefabs through PlayerLoop.assetLoader.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) => PlayerLoop.assetLoader?.Invoke(path);
		// For a component type, the prefab's component of that type.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			if (o is GameObject g && typeof(Component).IsAssignableFrom(systemTypeInstance)) return g.GetComponent(systemTypeInstance);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
		public static void UnloadUnusedAssets() { }
	}
}
