// Stand-in for UnityEngine.HideInInspector (Unity 4 API): an editor hint, no effect.
namespace UnityEngine
{
	public sealed class HideInInspector : System.Attribute { }
}
