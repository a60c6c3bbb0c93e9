// Stand-in for UnityEngine.Material (Unity 4 API): holds named colours ("_Color" is color) and texture offsets; draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		/// <summary>
		/// With no source this gives a material holding only a white _Color; Unity 4's constructors
		/// all need a shader, shader text or material.
		/// </summary>
		public Material(Material source = null)
		{
			if (source == null) { colors["_Color"] = Color.white; return; }
			name = source.name;
			foreach (KeyValuePair<string, Color> c in source.colors) colors[c.Key] = c.Value;
			foreach (KeyValuePair<string, Vector2> o in source.offsets) offsets[o.Key] = o.Value;
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : default;
		public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
		public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
	}
}
