// Stand-in for UnityEngine.WaitForSeconds (Unity 4 API): a coroutine waits this many seconds of scaled time.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
