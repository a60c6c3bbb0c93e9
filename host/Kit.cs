// Helpers that the scene and prefab methods build with: plain objects, labels, sprites and buttons with blank placeholder art.
using System;
using UnityEngine;

public static class Kit
{
	public static GameObject Obj(string name, Transform parent = null, params Type[] components)
	{
		GameObject g = new GameObject(name, components);
		if (parent != null)
		{
			g.transform.parent = parent;
			g.transform.localPosition = Vector3.zero;
			g.transform.localRotation = Quaternion.identity;
			g.transform.localScale = Vector3.one;
			g.layer = parent.gameObject.layer;
		}
		return g;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

	public static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	public static UISprite Sprite(string name, Transform parent, string spriteName = "")
	{
		UISprite s = Add<UISprite>(name, parent);
		s.spriteName = spriteName;
		return s;
	}

	// Labels or sprites named prefix1..prefixN.
	public static UILabel[] Labels(string prefix, Transform parent, int n)
	{
		UILabel[] a = new UILabel[n];
		for (int i = 0; i < n; i++) a[i] = Label(prefix + (i + 1), parent);
		return a;
	}

	public static UISprite[] Sprites(string prefix, Transform parent, int n)
	{
		UISprite[] a = new UISprite[n];
		for (int i = 0; i < n; i++) a[i] = Sprite(prefix + (i + 1), parent);
		return a;
	}

	// A button: a sprite with a collider; with a function, a UIButtonMessage sends it to target on a click.
	public static GameObject Button(string name, Transform parent, GameObject target = null, string function = null)
	{
		GameObject g = Sprite(name, parent).gameObject;
		g.AddComponent<BoxCollider>();
		if (function != null)
		{
			UIButtonMessage m = g.AddComponent<UIButtonMessage>();
			m.target = target;
			m.functionName = function;
		}
		return g;
	}

	// A widget's change callback, as a scene sets it: the named method on target.
	public static EventDelegate Call(MonoBehaviour target, string method) => new EventDelegate { target = target, methodName = method };

	// An Animation with one clip (name and length in seconds).
	public static Animation Anim(GameObject g, string clip, float length, bool loop = false)
	{
		Animation a = g.AddComponent<Animation>();
		a.AddClip(clip, length, loop);
		return a;
	}

	// A box collider of that size and centre, a trigger or not.
	public static BoxCollider Box(GameObject g, Vector3 size, Vector3 center, bool trigger = false)
	{
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.size = size;
		b.center = center;
		b.isTrigger = trigger;
		return b;
	}

	// An object placed at a local position.
	public static GameObject At(string name, Transform parent, Vector3 localPosition)
	{
		GameObject g = Obj(name, parent);
		g.transform.localPosition = localPosition;
		return g;
	}
}
