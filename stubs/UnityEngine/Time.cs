// Stand-in for UnityEngine.Time (Unity 4 API): frame time kept by PlayerLoop; deltaTime is its fixed step times timeScale.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}
