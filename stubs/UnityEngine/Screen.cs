// Stand-in for UnityEngine.Screen (Unity 4 API): a 1280x720 window by default; the host may set any of it.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static bool fullScreen { get; set; }
		public static float dpi { get; set; } = 96f;

		public static Resolution[] resolutions => new[] { R(1024, 768), R(1280, 720), R(1366, 768), R(1600, 900), R(1920, 1080) };
		static Resolution R(int w, int h) => new Resolution { width = w, height = h, refreshRate = 60 };

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
}
