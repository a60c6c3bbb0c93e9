// Stand-in for iTween: each tween is a component on its target that advances in Update over "time" after "delay"
// (real time with "ignoretimescale"), eased by "easetype"; it calls "onupdate" (ValueTo: with the value) and,
// when finished, "oncomplete" with "oncompleteparams", by SendMessage to the "...target" (default: the tweened object).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeOutCubic, easeInOutQuart, easeOutExpo, easeOutElastic }

	// A new Move, Scale or Value tween replaces the unfinished one of its kind on the same object; the rest add up.
	enum Kind { Move, Scale, Value, Rotate, ShakePosition, ShakeRotation }

	Kind kind;
	Hashtable args;
	EaseType ease;
	bool local, realTime, begun, done;
	float time, delay, elapsed, fromValue, toValue;
	Vector3 from, to, applied;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		// An odd last argument is dropped here, while iTween's Hash reports an error for an odd
		// count.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	// "x", "y", "z" (or "amount") are whole turns about the local axes.
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time), Kind.ShakePosition); }
	public static void ShakeRotation(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time), Kind.ShakeRotation); }

	// Moves the world position a step toward position, as if arriving over time; call it each frame.
	public static void MoveUpdate(GameObject target, Vector3 position, float time, bool ignoreTimeScale)
	{
		Transform t = target.transform;
		t.position = Vector3.Lerp(t.position, position, time > 0f ? Delta(ignoreTimeScale) / time : 1f);
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (kind <= Kind.Value)
			foreach (iTween old in target.GetComponents<iTween>())
				if (old.kind == kind && !old.done)
				{
					old.done = true;
					Destroy(old);
				}
		iTween tw = target.AddComponent<iTween>();
		tw.kind = kind;
		tw.args = args;
		// Only time, delay, easetype, islocal and ignoretimescale are read here; iTween's
		// "looptype" and "speed" keys, which repeat a tween or set its pace instead of a time, are
		// ignored by this stub.
		tw.time = Float(args, "time", 1f);
		tw.delay = Float(args, "delay", 0f);
		tw.ease = args["easetype"] is EaseType e ? e : EaseType.easeOutExpo;
		tw.local = args["islocal"] is bool l && l;
		tw.realTime = args["ignoretimescale"] is bool r && r;
	}

	static float Float(Hashtable args, string key, float fallback)
	{
		return args[key] != null ? System.Convert.ToSingle(args[key]) : fallback;
	}

	static float Delta(bool realTime)
	{
		return realTime ? (Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : 0f) : Time.deltaTime;
	}

	Vector3 Position
	{
		get { return local ? transform.localPosition : transform.position; }
		set { if (local) transform.localPosition = value; else transform.position = value; }
	}

	void Begin()
	{
		switch (kind)
		{
			case Kind.Move: from = Position; to = (Vector3)args["position"]; break;
			case Kind.Scale: from = transform.localScale; to = (Vector3)args["scale"]; break;
			case Kind.Value: fromValue = Float(args, "from", 0f); toValue = Float(args, "to", 0f); break;
			case Kind.Rotate: to = (args["amount"] is Vector3 a ? a : new Vector3(Float(args, "x", 0f), Float(args, "y", 0f), Float(args, "z", 0f))) * 360f; break;
			default: to = (Vector3)args["amount"]; break;
		}
	}

	void Update()
	{
		if (done) return;
		if (args == null)
		{
			Destroy(this);
			return;
		}
		elapsed += Delta(realTime);
		if (elapsed < delay) return;
		if (!begun)
		{
			begun = true;
			Begin();
		}
		float p = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f, e = Ease(ease, p);
		object value = null;
		switch (kind)
		{
			case Kind.Move: Position = from + (to - from) * e; break;
			case Kind.Scale: transform.localScale = from + (to - from) * e; break;
			case Kind.Value: value = fromValue + (toValue - fromValue) * e; break;
			// Always turns in Self space; iTween's RotateBy also honours a "space" key, which this
			// stub ignores.
			case Kind.Rotate: transform.Rotate(to * e - applied, Space.Self); applied = to * e; break;
			default:
				Vector3 o = p >= 1f ? Vector3.zero : new Vector3(Random.Range(-to.x, to.x), Random.Range(-to.y, to.y), Random.Range(-to.z, to.z)) * (1f - p);
				if (kind == Kind.ShakePosition) Position = Position - applied + o;
				else transform.localEulerAngles = transform.localEulerAngles - applied + o;
				applied = o;
				break;
		}
		// Only onupdate and oncomplete are sent here; iTween also sends "onstart" when a tween
		// begins, which this stub never does.
		Send("onupdate", value ?? args["onupdateparams"]);
		if (p < 1f) return;
		done = true;
		Destroy(this);
		Send("oncomplete", args["oncompleteparams"]);
	}

	void Send(string key, object param)
	{
		string method = args[key] as string;
		if (method == null) return;
		GameObject target = args[key + "target"] as GameObject;
		if (target == null) target = gameObject;
		if (param == null) target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
			case EaseType.easeInOutQuart: if (t < 0.5f) return 8f * t * t * t * t; t -= 1f; return 1f - 8f * t * t * t * t;
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - System.MathF.Pow(2f, -10f * t);
			case EaseType.easeOutElastic: return t >= 1f ? 1f : System.MathF.Pow(2f, -10f * t) * System.MathF.Sin((t - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
			default: return t;
		}
	}
}
