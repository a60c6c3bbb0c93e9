// Stand-in for UnityEngine.MeshFilter (Unity 4 API): holds the mesh.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get => sharedMesh != null ? sharedMesh : sharedMesh = new Mesh();
			set => sharedMesh = value;
		}
	}
}
