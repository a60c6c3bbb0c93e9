// Stand-in for UnityEngine.Bounds (Unity 4 API): an axis-aligned box.
using System;

namespace UnityEngine
{
	/// <summary>
	/// An axis-aligned box stored as center and half-size extents, from which min, max and size are
	/// worked out on each read.
	/// </summary>
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
		public Vector3 min { get => center - extents; }
		public Vector3 max { get => center + extents; }
		public void SetMinMax(Vector3 min, Vector3 max) { extents = (max - min) * 0.5f; center = min + extents; }

		public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
		public bool Intersects(Bounds o) { Vector3 a = min, b = max, c = o.min, d = o.max; return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z; }
		public void Encapsulate(Vector3 p) => SetMinMax(new Vector3(MathF.Min(min.x, p.x), MathF.Min(min.y, p.y), MathF.Min(min.z, p.z)), new Vector3(MathF.Max(max.x, p.x), MathF.Max(max.y, p.y), MathF.Max(max.z, p.z)));
		public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }

		// Slab test. distance is where the ray enters the box: negative when the origin is inside.
		public bool IntersectRay(Ray ray, out float distance)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector3 o = ray.origin, d = ray.direction, a = min, b = max;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float lo = i == 0 ? a.x : i == 1 ? a.y : a.z, hi = i == 0 ? b.x : i == 1 ? b.y : b.z;
				if (MathF.Abs(di) < 1e-8f) { if (oi < lo || oi > hi) { distance = 0f; return false; } continue; }
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) (t1, t2) = (t2, t1);
				tmin = MathF.Max(tmin, t1); tmax = MathF.Min(tmax, t2);
			}
			distance = tmin;
			if (tmax < tmin || tmax < 0f) { distance = 0f; return false; }
			return true;
		}
	}
}
