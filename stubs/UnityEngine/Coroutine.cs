// Stand-in for UnityEngine.Coroutine (Unity 4 API): a running coroutine; yielding it waits until it ends.
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		object wait;
		float until;
		int frame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// Waits: null or anything else, a frame; WaitForSeconds, scaled time; a Coroutine, its end; an AsyncOperation, isDone. Stops with its object.
		internal bool Due => !owner || !owner.gameObject.activeInHierarchy || wait switch
		{
			WaitForSeconds w => Time.time + 1e-4f >= until,
			Coroutine c => c.done,
			AsyncOperation a => a.isDone,
			_ => Time.frameCount > frame
		};

		internal void Next()
		{
			if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
			try { done = !routine.MoveNext(); }
			catch (Exception e) { PlayerLoop.Report(e); done = true; }
			if (done) return;
			wait = routine.Current;
			frame = Time.frameCount;
			if (wait is WaitForSeconds w) until = Time.time + w.seconds;
		}
	}
}
