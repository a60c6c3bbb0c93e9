// Stand-in for UnityEngine.Collider (Unity 4 API): an enabled flag, a trigger flag and world-space bounds for the Physics stand-in.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;

		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
				return null;
			}
		}

		// Enabled and active: raycasts hit it and triggers see it, whatever its Rigidbody's detectCollisions.
		internal bool Live => this != null && enabled && gameObject.activeInHierarchy;

		// World AABB of a local box (center, half-extents) under the transform's rotation and accumulated scale.
		protected Bounds Box(Vector3 center, Vector3 extents)
		{
			Transform t = transform;
			Vector3 e = Vector3.Scale(extents, LossyScale()), a = t.rotation * new Vector3(e.x, 0, 0), b = t.rotation * new Vector3(0, e.y, 0), c = t.rotation * new Vector3(0, 0, e.z);
			return new Bounds(t.TransformPoint(center), 2f * new Vector3(Mathf.Abs(a.x) + Mathf.Abs(b.x) + Mathf.Abs(c.x), Mathf.Abs(a.y) + Mathf.Abs(b.y) + Mathf.Abs(c.y), Mathf.Abs(a.z) + Mathf.Abs(b.z) + Mathf.Abs(c.z)));
		}

		protected Vector3 LossyScale()
		{
			Vector3 s = Vector3.one;
			for (Transform t = transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
			return s;
		}
	}
}
