// Stand-in for UnityEngine.Renderer (Unity 4 API): draws nothing; holds enabled and its materials. Reading material(s) gives this renderer its own copies, as in Unity.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		[System.NonSerialized] bool own;

		public Material sharedMaterial
		{
			get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}

		public Material[] materials
		{
			get
			{
				if (!own) { for (int i = 0; i < sharedMaterials.Length; i++) if (sharedMaterials[i] != null) sharedMaterials[i] = new Material(sharedMaterials[i]); own = true; }
				return (Material[])sharedMaterials.Clone();
			}
			set { sharedMaterials = (Material[])value.Clone(); own = false; }
		}

		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set => sharedMaterial = value;
		}
	}
}
