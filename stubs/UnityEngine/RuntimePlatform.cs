// Stand-in for UnityEngine.RuntimePlatform (Unity 4 API): the platforms the game tests for.
namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, IPhonePlayer, Android }
}
