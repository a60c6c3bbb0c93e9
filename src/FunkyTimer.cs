using UnityEngine;

/// <summary>
/// A clock that ignores Time.timeScale. GameManager ticks it once a frame; funkyTime is the real
/// time that frame took and time is their sum.
/// </summary>
public static class FunkyTimer
{
	public static float time;
	public static float funkyTime;

	static float lastRealTime = -1f;

	public static void Tick()
	{
		float now = Time.realtimeSinceStartup;
		// The first tick has no previous frame, and a long hitch (a load) counts as 0.1 s so
		// the slides and countdowns do not jump.
		funkyTime = lastRealTime < 0f ? 0f : Mathf.Min(now - lastRealTime, 0.1f);
		lastRealTime = now;
		time += funkyTime;
	}
}
