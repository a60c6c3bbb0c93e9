// Stand-in for UnityEngine.Component (Unity 4 API): belongs to a GameObject and forwards lookups, messages and the Unity 4 shortcuts to it.
namespace UnityEngine
{
	/// <summary>
	/// Name, tag, transform, lookups, messages and the Unity 4 shortcuts all go through gameObject,
	/// which GameObject.Attach sets when the component is added.
	/// </summary>
	public class Component : Object
	{
		internal bool awoken, started, on;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public Collider collider => gameObject.collider;
		public Renderer renderer => gameObject.renderer;
		public Animation animation => gameObject.animation;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public ParticleSystem particleSystem => gameObject.particleSystem;

		public Component GetComponent(System.Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, null, options);
	}
}
