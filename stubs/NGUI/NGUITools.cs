// Stand-in for NGUI's NGUITools: activation and adding a prefab's copy as a child.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// Instantiates prefab under parent, keeping the prefab's local position, rotation and scale, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform, p = prefab.transform;
			t.parent = parent.transform;
			t.localPosition = p.localPosition;
			t.localRotation = p.localRotation;
			t.localScale = p.localScale;
			go.layer = parent.layer;
		}
		return go;
	}
}
