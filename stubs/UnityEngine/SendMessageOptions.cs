// Stand-in for UnityEngine.SendMessageOptions (Unity 4 API): whether a message without a receiver is an error.
namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
