// Stand-in for UnityEngine.Application (Unity 4 API): a desktop player; levels load at the end of the frame through PlayerLoop.sceneLoader.
namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static bool runInBackground { get; set; }
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name) => PlayerLoop.pendingLevel = name;
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return PlayerLoop.pendingLoad = new AsyncOperation();
		}
		public static void Quit() => PlayerLoop.quitRequested = true;
		public static void OpenURL(string url) => System.Console.WriteLine(url);
	}
}
