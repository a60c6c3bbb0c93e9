// Stand-in for UnityEngine.Debug (Unity 4 API): log lines go to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message, Object context = null) => Console.WriteLine(message);
		public static void LogWarning(object message, Object context = null) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message, Object context = null) => Console.WriteLine("Error: " + message);
	}
}
