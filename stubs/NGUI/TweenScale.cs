// Stand-in for NGUI's TweenScale: tweens transform.localScale from its value at Begin to the target.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from, to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tw = Begin<TweenScale>(go, duration);
		tw.from = go.transform.localScale;
		tw.to = scale;
		return tw;
	}

	protected override void Sample(float t)
	{
		transform.localScale = Vector3.Lerp(from, to, t);
	}
}
