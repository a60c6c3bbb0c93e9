// Stand-in for UnityEngine.RaycastHit (Unity 4 API): what Physics.Raycast found; the Physics stand-in fills it.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}
}
