// Stand-in for UnityEngine.AsyncOperation (Unity 4 API): an asynchronous scene load, done once the load has happened.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
