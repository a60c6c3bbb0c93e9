// Stand-in for NGUI's UICamera: the host sets hoveredObject while it clicks; mainCamera is the camera set by the host, else that of the first enabled UICamera.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
	static readonly List<UICamera> list = new List<UICamera>();
	static Camera main;

	public static Camera mainCamera
	{
		get { return main == null && list.Count > 0 ? list[0].GetComponent<Camera>() : main; }
		set { main = value; }
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
