// Stand-in for UnityEngine.GameObject (Unity 4 API): components, activation, lookup by name, tag, layer and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// A scene object that owns its components and its active flag, and is registered with the
	/// player loop when it is built. Find matches the whole name only, so a path such as
	/// "Parent/Child" finds nothing unless one object has that exact name, unlike Unity, which
	/// follows the path. The tag field takes any string, where Unity throws for a tag that is not
	/// defined.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, asset, keep;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "New Game Object", params Type[] components)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			PlayerLoop.objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf => self;
		public bool activeInHierarchy => self && !destroyed && (transform.p is null || transform.p.gameObject.activeInHierarchy);
		internal bool IsAsset => transform.root.gameObject.asset;

		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			PlayerLoop.Refresh(this);
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public Component AddComponent(Type type)
		{
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			PlayerLoop.Refresh(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> r = new List<T>();
			Collect(this, r, includeInactive);
			return r.ToArray();
		}
		static void Collect<T>(GameObject g, List<T> r, bool all)
		{
			if (!all && !g.activeInHierarchy) return;
			r.AddRange(g.components.OfType<T>());
			foreach (Transform t in g.transform.kids) Collect(t.gameObject, r, all);
		}

		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

		public static GameObject Find(string name) => PlayerLoop.objects.Find(g => g.name == name && g.activeInHierarchy && !g.IsAsset);

		// Calls the method on every component that has it (private too); one with a parameter gets value.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			foreach (Component c in components.ToArray()) found |= PlayerLoop.Send(c, methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
	}
}
