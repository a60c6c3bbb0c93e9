// Stand-in for UnityEngine.SphereCollider (Unity 4 API): a sphere whose radius scales with the largest axis of the transform's scale.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get { Vector3 s = LossyScale(); float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r)); }
		}
	}
}
