using UnityEngine;

/// <summary>
/// Small helpers and extension methods shared by the game scripts.
/// </summary>
public static class FunkyEx
{
	/// <summary>
	/// Distance on the ground plane; heights are ignored.
	/// </summary>
	public static float XZDist(this Vector3 a, Vector3 b)
	{
		float dx = a.x - b.x;
		float dz = a.z - b.z;
		return Mathf.Sqrt(dx * dx + dz * dz);
	}

	/// <summary>
	/// Euler angles that turn from toward to by the fraction t (1 or more faces it at once).
	/// flat keeps the look level, turning about the y axis only.
	/// </summary>
	public static Vector3 GetLookEulerAngles(Transform from, Transform to, float t, bool flat = false)
	{
		Vector3 dir = to.position - from.position;
		if(flat)
		{
			dir.y = 0f;
		}
		if(dir == Vector3.zero)
		{
			return from.eulerAngles;
		}
		return Quaternion.Slerp(from.rotation, Quaternion.LookRotation(dir), Mathf.Clamp01(t)).eulerAngles;
	}

	public static Color CMoveTowards(Color current, Color target, float maxDelta)
	{
		return new Color(Mathf.MoveTowards(current.r, target.r, maxDelta),
			Mathf.MoveTowards(current.g, target.g, maxDelta),
			Mathf.MoveTowards(current.b, target.b, maxDelta),
			Mathf.MoveTowards(current.a, target.a, maxDelta));
	}

	public static bool Coinflip
	{
		get { return Random.value < 0.5f; }
	}

	/// <summary>
	/// A gizmo circle on the ground plane around center.
	/// </summary>
	public static void DrawCircle(Vector3 center, float radius)
	{
		const int segments = 32;
		Vector3 last = center + new Vector3(radius, 0f, 0f);
		for(int i = 1; i <= segments; i++)
		{
			float angle = i * Mathf.PI * 2f / segments;
			Vector3 next = center + new Vector3(Mathf.Cos(angle) * radius, 0f, Mathf.Sin(angle) * radius);
			Gizmos.DrawLine(last, next);
			last = next;
		}
	}

	/// <summary>
	/// Clamps x and y between min and max; z is kept.
	/// </summary>
	public static Vector3 Clamp(this Vector3 v, Vector2 min, Vector2 max)
	{
		return new Vector3(Mathf.Clamp(v.x, min.x, max.x), Mathf.Clamp(v.y, min.y, max.y), v.z);
	}

	public static void SetLayerRecursively(this GameObject go, int layer)
	{
		go.layer = layer;
		foreach(Transform child in go.transform)
		{
			child.gameObject.SetLayerRecursively(layer);
		}
	}
}
