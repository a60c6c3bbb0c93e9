// Stand-in for UnityEngine.Plane (Unity 4 API): an infinite plane, normal · p + distance = 0.
using System;

namespace UnityEngine
{
	public struct Plane
	{
		public Vector3 normal;
		public float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
		public float GetDistanceToPoint(Vector3 p) => Vector3.Dot(normal, p) + distance;
		public bool Raycast(Ray ray, out float enter)
		{
			float vd = Vector3.Dot(ray.direction, normal);
			if (MathF.Abs(vd) < 1e-6f) { enter = 0f; return false; }
			enter = -GetDistanceToPoint(ray.origin) / vd;
			return enter > 0f;
		}
	}
}
