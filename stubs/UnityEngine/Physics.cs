// Stand-in for UnityEngine.Physics (Unity 4 API): raycasts against active colliders' world bounds, trigger enter/exit messages,
// and gravity on Rigidbodies; no other forces, no collisions.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Live()
		{
			List<Collider> l = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider))) { Collider c = (Collider)o; if (c.Live) l.Add(c); }
			return l;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		// The nearest collider in front of the ray's origin, within maxDistance, on a layer in layerMask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			foreach (Collider c in Live())
				if ((layerMask & 1 << c.gameObject.layer) != 0 && c.bounds.IntersectRay(ray, out float d) && d >= 0f && d <= maxDistance && (hitInfo.collider == null || d < hitInfo.distance))
				{
					hitInfo.collider = c;
					hitInfo.distance = d;
				}
			if (hitInfo.collider == null) return false;
			hitInfo.point = ray.GetPoint(hitInfo.distance);
			return true;
		}

		// Once a frame: an active Rigidbody that is not kinematic and has useGravity on speeds up downward under gravity and
		// moves by its velocity. Then a trigger and another collider, one of them with a Rigidbody, get OnTriggerEnter when their
		// bounds start to overlap and OnTriggerExit when they stop. A collider that is disabled, deactivated or destroyed leaves silently.
		internal static void Simulate()
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody r = (Rigidbody)o;
				if (r.isKinematic || !r.useGravity) continue;
				r.velocity += new Vector3(0f, -9.81f, 0f) * Time.deltaTime;
				r.transform.position += r.velocity * Time.deltaTime;
			}
			List<Collider> live = Live();
			int n = live.Count;
			Bounds[] b = new Bounds[n];
			bool[] rb = new bool[n];
			for (int i = 0; i < n; i++) { b[i] = live[i].bounds; rb[i] = live[i].attachedRigidbody != null; }
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < n; i++)
			{
				if (!live[i].isTrigger) continue;
				for (int j = 0; j < n; j++)
				{
					if (j == i || live[j].isTrigger && j < i || !rb[i] && !rb[j] || !b[i].Intersects(b[j])) continue;
					Collider p = live[i], q = live[j];
					now.Add((p, q));
					if (!touching.Remove((p, q)) && !touching.Remove((q, p)) && p.Live && q.Live) Send(p, q, "OnTriggerEnter");
				}
			}
			foreach ((Collider p, Collider q) in touching)
				if (p.Live && q.Live) Send(p, q, "OnTriggerExit");
			touching = now;
		}

		// Sent to both colliders' GameObjects, and to each side's Rigidbody GameObject when that is another one.
		static void Send(Collider p, Collider q, string message)
		{
			To(p, q, message);
			To(q, p, message);
		}

		static void To(Collider c, Collider other, string message)
		{
			GameObject go = c.gameObject;
			go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.gameObject != go) r.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}
	}
}
