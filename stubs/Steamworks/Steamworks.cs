// Stand-in for the Steam client plug-in: SteamInterface.Stats records the achievements set and those stored.
using System.Collections.Generic;

public class Steamworks
{
	public static readonly Client SteamInterface = new Client();

	public class Client
	{
		public readonly StatsRecorder Stats = new StatsRecorder();
	}

	public class StatsRecorder
	{
		public readonly HashSet<string> Set = new HashSet<string>(), Stored = new HashSet<string>();

		public void SetAchievement(string id)
		{
			Set.Add(id);
		}

		public void StoreStats()
		{
			Stored.UnionWith(Set);
		}
	}
}
