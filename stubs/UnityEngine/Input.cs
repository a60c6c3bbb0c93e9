// Stand-in for UnityEngine.Input (Unity 4 API): keys, mouse buttons, mouse position and axes, all set by the host.
// Changes take effect at the next frame start (NewFrame, called by the player loop), which makes the Down/Up edges:
// a key pressed before frame N is GetKeyDown during frame N only. "Horizontal"/"Vertical" follow the arrow keys and
// WASD unless those are up and SetAxis gave a value; SetAxis values hold until set again. There are no touches.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> set = new Dictionary<string, float>();
		static HashSet<KeyCode> now = new HashSet<KeyCode>(), prev = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>(), prevAxes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; set; }
		public static int touchCount => 0;

		public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
		public static void SetAxis(string axisName, float value) => set[axisName] = value;

		internal static void NewFrame()
		{
			(prev, now) = (now, prev);
			now.Clear();
			now.UnionWith(held);
			(prevAxes, axes) = (axes, prevAxes);
			axes.Clear();
			foreach (KeyValuePair<string, float> a in set) axes[a.Key] = a.Value;
			KeyAxis("Horizontal", KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
			KeyAxis("Vertical", KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
		}

		static void KeyAxis(string axisName, KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2)
		{
			int v = (now.Contains(plus) || now.Contains(plus2) ? 1 : 0) - (now.Contains(minus) || now.Contains(minus2) ? 1 : 0);
			if (v != 0) axes[axisName] = v;
		}

		public static bool GetKey(KeyCode key) => now.Contains(key);
		public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !prev.Contains(key);
		public static bool GetKeyUp(KeyCode key) => prev.Contains(key) && !now.Contains(key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
		public static bool GetButtonDown(string buttonName) => GetAxis(buttonName) != 0f && !(prevAxes.TryGetValue(buttonName, out float v) && v != 0f);
	}
}
