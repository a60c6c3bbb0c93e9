// Stand-in for UnityEngine.ExecuteInEditMode (Unity 4 API): an editor hint, no effect.
namespace UnityEngine
{
	public sealed class ExecuteInEditMode : System.Attribute { }
}
