// Stand-in for UnityEngine.Camera (Unity 4 API): renders nothing, but projects for real (perspective or orthographic)
// from its transform, over the whole Screen. main is the enabled camera on an active GameObject tagged "MainCamera".
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f;
		public bool orthographic;
		float setAspect;
		static Camera cached;

		public float aspect { get => setAspect > 0f ? setAspect : (float)Screen.width / Screen.height; set => setAspect = value; }

		public static Camera main
		{
			get
			{
				if (IsMain(cached)) return cached;
				foreach (Object o in FindObjectsOfType(typeof(Camera))) if (IsMain((Camera)o)) return cached = (Camera)o;
				return null;
			}
		}

		static bool IsMain(Camera c) => c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera";

		// Half the view's width and height at distance 1 (perspective) or in world units (orthographic).
		Vector2 Half
		{
			get { float h = orthographic ? orthographicSize : MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); return new Vector2(h * aspect, h); }
		}

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector2 h = Half;
			float k = orthographic ? 1f : p.z;
			return transform.position + transform.rotation * new Vector3((2f * p.x - 1f) * h.x * k, (2f * p.y - 1f) * h.y * k, p.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 h = Half;
			float k = orthographic ? 1f : l.z;
			return new Vector3((l.x / (h.x * k) + 1f) * 0.5f, (l.y / (h.y * k) + 1f) * 0.5f, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		// From the near plane through the screen point (pixels, origin bottom-left).
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
	}
}
