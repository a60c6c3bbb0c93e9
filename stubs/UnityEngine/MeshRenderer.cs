// Stand-in for UnityEngine.MeshRenderer (Unity 4 API): a Renderer that draws nothing.
namespace UnityEngine
{
	public class MeshRenderer : Renderer { }
}
