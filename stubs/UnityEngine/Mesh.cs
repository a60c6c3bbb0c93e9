// Stand-in for UnityEngine.Mesh (Unity 4 API): holds its vertex data.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
		public Color32[] colors32 = new Color32[0];
		public int[] triangles = new int[0];

		public int vertexCount => vertices.Length;

		public void Clear()
		{
			vertices = new Vector3[0]; normals = new Vector3[0];
			uv = new Vector2[0]; uv2 = new Vector2[0];
			colors32 = new Color32[0]; triangles = new int[0];
		}

		/// <summary>
		/// Does nothing here; Unity reorders the vertices and triangles for rendering.
		/// </summary>
		public void Optimize() { }
	}
}
