// Stand-in for the spline asset's Spline: a polyline through its child transforms in order, with a parameter
// from 0 to 1 along it by length.
using UnityEngine;

public class Spline : MonoBehaviour
{
	Vector3[] Nodes()
	{
		Vector3[] p = new Vector3[transform.childCount];
		for (int i = 0; i < p.Length; i++) p[i] = transform.GetChild(i).position;
		return p;
	}

	static float LengthOf(Vector3[] p)
	{
		float l = 0f;
		for (int i = 1; i < p.Length; i++) l += Vector3.Distance(p[i - 1], p[i]);
		return l;
	}

	// The segment (p[i-1], p[i]) holding parameter t, and the fraction f along it; 0 with fewer than two nodes.
	static int Segment(Vector3[] p, float t, out float f)
	{
		f = 0f;
		float left = Mathf.Clamp01(t) * LengthOf(p);
		for (int i = 1; i < p.Length; i++)
		{
			float d = Vector3.Distance(p[i - 1], p[i]);
			if (left <= d || i == p.Length - 1)
			{
				f = d > 0f ? Mathf.Clamp01(left / d) : 0f;
				return i;
			}
			left -= d;
		}
		return 0;
	}

	Vector3 At(Vector3[] p, float t)
	{
		if (p.Length == 0) return transform.position;
		float f;
		int i = Segment(p, t, out f);
		return i == 0 ? p[0] : Vector3.Lerp(p[i - 1], p[i], f);
	}

	public float Length
	{
		get { return LengthOf(Nodes()); }
	}

	public Vector3 GetPositionOnSpline(float t)
	{
		return At(Nodes(), t);
	}

	public Quaternion GetOrientationOnSpline(float t)
	{
		Vector3[] p = Nodes();
		float f;
		int i = Segment(p, t, out f);
		if (i == 0 || p[i] == p[i - 1]) return transform.rotation;
		return Quaternion.LookRotation(p[i] - p[i - 1]);
	}

	// The parameter in [start, end] of the point nearest to point, exact on the polyline (iterations and step are not needed).
	public float GetClosestPointParam(Vector3 point, int iterations, float start = 0f, float end = 1f, float step = 0.01f)
	{
		Vector3[] p = Nodes();
		float length = LengthOf(p), best = start, bestDist = float.MaxValue, along = 0f;
		if (length <= 0f) return start;
		for (int i = 1; i < p.Length; i++)
		{
			Vector3 seg = p[i] - p[i - 1];
			float d = seg.magnitude;
			float f = d > 0f ? Mathf.Clamp01(Vector3.Dot(point - p[i - 1], seg) / (d * d)) : 0f;
			float t = Mathf.Clamp((along + f * d) / length, start, end);
			float dist = Vector3.Distance(At(p, t), point);
			if (dist < bestDist)
			{
				bestDist = dist;
				best = t;
			}
			along += d;
		}
		return best;
	}
}
