// Stand-in for UnityEngine.HeaderAttribute (Unity 4 API): an inspector heading, no effect.
namespace UnityEngine
{
	public sealed class HeaderAttribute : System.Attribute
	{
		public HeaderAttribute(string header) { }
	}
}
