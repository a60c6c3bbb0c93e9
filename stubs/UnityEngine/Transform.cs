// Stand-in for UnityEngine.Transform (Unity 4 API): a parent/child hierarchy holding local position, rotation and scale; world values go through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component, IEnumerable
	{
		internal Transform p;
		internal readonly List<Transform> kids = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 position { get => p is null ? lp : p.TransformPoint(lp); set => lp = p is null ? value : p.InverseTransformPoint(value); }
		public Quaternion rotation { get => p is null ? lr : p.rotation * lr; set => lr = p is null ? value : Quaternion.Inverse(p.rotation) * value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// Multiplies the scales axis by axis and ignores rotations; Unity's lossyScale comes from
		/// the world matrix, so the two differ when a child is rotated under a non-uniformly scaled
		/// parent, e.g. a child turned 90° about z under a parent scaled (2, 1, 1) gives (2, 1, 1)
		/// here but about (1, 2, 1) in Unity.
		/// </summary>
		Vector3 lossy => p is null ? ls : Vector3.Scale(p.lossy, ls);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Transform root => p is null ? this : p.root;
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

		// Keeps the world position, rotation and scale, as Unity 4 does.
		public Transform parent
		{
			get => p;
			set
			{
				Vector3 wp = position, ws = lossy;
				Quaternion wr = rotation;
				SetParentRaw(value);
				position = wp;
				rotation = wr;
				if (value != null) { Vector3 s = value.lossy; ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z)); }
				else ls = ws;
				PlayerLoop.Refresh(gameObject);
			}
		}
		internal void SetParentRaw(Transform value)
		{
			p?.kids.Remove(this);
			p = value;
			p?.kids.Add(this);
		}
		internal void CopyLocal(Transform t) { lp = t.lp; lr = t.lr; ls = t.ls; }
		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public Vector3 TransformPoint(Vector3 v)
		{
			Vector3 l = lp + lr * Vector3.Scale(ls, v);
			return p is null ? l : p.TransformPoint(l);
		}
		public Vector3 InverseTransformPoint(Vector3 v)
		{
			Vector3 l = Quaternion.Inverse(lr) * ((p is null ? v : p.InverseTransformPoint(v)) - lp);
			return new Vector3(Div(l.x, ls.x), Div(l.y, ls.y), Div(l.z, ls.z));
		}

		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
		}
		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) lr = lr * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? rotation * translation : translation;
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

		// Direct children by name, inactive ones too; "a/b" goes down a path.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
				if ((t = t.kids.Find(k => k.name == part)) is null) return null;
			return t;
		}
	}
}
