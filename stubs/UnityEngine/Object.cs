// Stand-in for UnityEngine.Object (Unity 4 API): name, Instantiate (a copy of what Unity serialises), Destroy, Find*, and a destroyed object equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get => _name; set => _name = value; }

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) { bool an = !Alive(a), bn = !Alive(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && !Alive(this);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		public static void Destroy(Object obj) { if (obj) PlayerLoop.doomed.Add(obj); }
		public static void DestroyImmediate(Object obj) => PlayerLoop.Kill(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g) g.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type) { Object[] a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
		// Components (enabled or not) and GameObjects of active scene objects; the array's element type is the one asked for.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> r = new List<Object>();
			foreach (GameObject g in PlayerLoop.objects)
				if (g.activeInHierarchy && !g.IsAsset)
				{
					if (type.IsInstanceOfType(g)) r.Add(g);
					foreach (Component c in g.components) if (type.IsInstanceOfType(c)) r.Add(c);
				}
			Object[] a = (Object[])Array.CreateInstance(type, r.Count);
			r.CopyTo(a);
			return a;
		}

		public static Object Instantiate(Object original) => Clone(original, null, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

		// Copies the whole hierarchy, then the serialised fields; references into it point at the copies. Awake/OnEnable follow if active.
		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// A shallow copy, so reference fields such as a Material's colour and offset
				// tables stay shared with the original, while a Unity copy owns its own data.
				Object o = (Object)original.MemberwiseClone();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> comps = new List<Component>();
			GameObject copy;
			PlayerLoop.building++;
			try
			{
				copy = Shell(src, map, comps);
				foreach (Component c in comps) CopyFields(c, map[c], map);
				copy.name = src.name + "(Clone)";
				copy.transform.position = position ?? src.transform.position;
				copy.transform.rotation = position.HasValue ? rotation : src.transform.rotation;
			}
			finally { PlayerLoop.building--; }
			PlayerLoop.Refresh(copy);
			return (Object)map[original];
		}

		static GameObject Shell(GameObject g, Dictionary<object, object> map, List<Component> comps)
		{
			GameObject n = new GameObject(g.name) { tag = g.tag, layer = g.layer, self = g.self };
			map[g] = n;
			n.transform.CopyLocal(g.transform);
			foreach (Component c in g.components)
			{
				if (c is Transform) { map[c] = n.transform; continue; }
				Component k = n.Attach((Component)Activator.CreateInstance(c.GetType(), true));
				if (c is Behaviour b) ((Behaviour)k).enabledField = b.enabledField;
				map[c] = k;
				comps.Add(c);
			}
			foreach (Transform t in g.transform.kids) Shell(t.gameObject, map, comps).transform.SetParentRaw(n.transform);
			return n;
		}

		// Unity's rule: public or [SerializeField], not [NonSerialized] or readonly; the engine's own types keep all but [NonSerialized] fields.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); !PlayerLoop.core.Contains(t); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && (engine || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly) && Serialised(f.FieldType))
						f.SetValue(to, Copy(f.GetValue(from), map));
			}
		}

		static bool Serialised(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| (t.IsArray ? Serialised(t.GetElementType())
			: t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && Serialised(t.GetGenericArguments()[0])
			: t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System")
				&& (t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine"));

		static object Copy(object v, Dictionary<object, object> map)
		{
			// A null serialisable class, array or List field stays null in the copy, whereas
			// Unity's serialiser gives such a field a fresh empty instance.
			if (v == null || v is string || v.GetType().IsValueType) return v;
			// Objects reached twice, cycles included, map to one shared copy here; Unity
			// serialises plain classes by value, so each field there gets a separate copy and
			// cycles stop at a depth limit.
			if (map.TryGetValue(v, out object done)) return done;
			if (v is Object) return v;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l)
			{
				IList n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object x in l) n.Add(Copy(x, map));
				return n;
			}
			object o = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			map[v] = o;
			CopyFields(v, o, map);
			return o;
		}
	}
}
