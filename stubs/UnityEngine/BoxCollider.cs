// Stand-in for UnityEngine.BoxCollider (Unity 4 API): a box given by center and size in local space.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds => Box(center, size * 0.5f);
	}
}
