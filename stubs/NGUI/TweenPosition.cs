// Stand-in for NGUI's TweenPosition: tweens transform.localPosition from its value at Begin to the target.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tw = Begin<TweenPosition>(go, duration);
		tw.from = go.transform.localPosition;
		tw.to = pos;
		return tw;
	}

	protected override void Sample(float t)
	{
		transform.localPosition = Vector3.Lerp(from, to, t);
	}
}
