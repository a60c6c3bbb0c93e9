// Stand-in for UnityEngine.CapsuleCollider (Unity 4 API): a capsule along local X, Y or Z (direction 0, 1, 2), bounded by its box.
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;

		public override Bounds bounds
		{
			get
			{
				float h = Mathf.Max(height * 0.5f, radius);
				return Box(center, new Vector3(direction == 0 ? h : radius, direction == 1 ? h : radius, direction == 2 ? h : radius));
			}
		}
	}
}
