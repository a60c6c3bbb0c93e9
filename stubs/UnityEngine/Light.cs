// Stand-in for UnityEngine.Light (Unity 4 API): holds its values and lights nothing.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float range = 10f, intensity = 1f;
		public Color color = Color.white;
	}
}
