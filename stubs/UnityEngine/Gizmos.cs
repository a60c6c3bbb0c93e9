// Stand-in for UnityEngine.Gizmos (Unity 4 API): draws nothing.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}
}
