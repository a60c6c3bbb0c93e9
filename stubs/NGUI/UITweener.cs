// Stand-in for NGUI's UITweener: moves linearly from its start to its target over duration in real time (ignoring Time.timeScale), then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float factor;

	protected abstract void Sample(float t);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tw = go.GetComponent<T>();
		if (tw == null) tw = go.AddComponent<T>();
		tw.duration = duration;
		tw.factor = 0f;
		tw.enabled = true;
		return tw;
	}

	protected void Update()
	{
		float dt = Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : 0f;
		factor = duration > 0f ? Mathf.Clamp01(factor + dt / duration) : 1f;
		Sample(factor);
		if (factor >= 1f) enabled = false;
	}
}
