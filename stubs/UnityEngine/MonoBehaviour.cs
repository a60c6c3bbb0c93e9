// Stand-in for UnityEngine.MonoBehaviour (Unity 4 API): Invoke timers (scaled time) and coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// An unknown method name is skipped silently here; Unity logs an error.
		/// </summary>
		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
		public void CancelInvoke() => CancelInvoke(null);
		public void CancelInvoke(string methodName)
		{
			foreach (PlayerLoop.Invocation i in PlayerLoop.invokes)
				if (i.owner == this && (methodName == null || i.method == methodName)) i.dead = true;
		}
		public bool IsInvoking(string methodName) => PlayerLoop.invokes.Exists(i => !i.dead && i.owner == this && i.method == methodName);

		// Runs to the first yield at once; the rest is resumed by PlayerLoop after Update.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			PlayerLoop.routines.Add(c);
			c.Next();
			return c;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			System.Reflection.MethodInfo m = PlayerLoop.Method(GetType(), methodName, false);
			if (m != null) return StartCoroutine((IEnumerator)m.Invoke(this, null));
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
	}
}
