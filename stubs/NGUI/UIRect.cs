// Stand-in for NGUI's UIRect: base of widgets and panels; holds its anchors and finds its parent rect.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative, absolute;

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = absolute;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(), rightAnchor = new AnchorPoint(), topAnchor = new AnchorPoint(), bottomAnchor = new AnchorPoint();

	// The nearest UIRect on an ancestor, or null.
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
			}
			return null;
		}
	}

	public void SetAnchor(GameObject go)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.target = rightAnchor.target = topAnchor.target = bottomAnchor.target = t;
	}
}
