// Stand-in for UnityEngine.SerializeField (Unity 4 API): a non-public field that Instantiate copies.
namespace UnityEngine
{
	public sealed class SerializeField : System.Attribute { }
}
