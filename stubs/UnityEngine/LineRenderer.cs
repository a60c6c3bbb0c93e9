// Stand-in for UnityEngine.LineRenderer (Unity 4 API): holds its points and their space, and draws nothing.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];
		public bool useWorldSpace = true;

		public void SetVertexCount(int count) => System.Array.Resize(ref points, count);
		public void SetPosition(int index, Vector3 position) => points[index] = position;
	}
}
