// Stand-in for UnityEngine.Space (Unity 4 API): the frame of Transform.Rotate/Translate.
namespace UnityEngine
{
	public enum Space { World, Self }
}
