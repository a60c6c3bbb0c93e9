// Runs the host program as a player would: typed commands in, what it prints out; or starts it in this process.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Session
{
	// A new, empty prefs file.
	public static string NewPrefs()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N") + ".prefs");
		File.Delete(path);
		return path;
	}

	// Starts `dotnet run --project host`'s program on the prefs file, types the commands, and returns what it printed.
	public static string Play(string prefs, params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		start.Environment["GAME_PREFS"] = prefs;
		using (Process p = Process.Start(start))
		{
			System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
			foreach (string c in commands) p.StandardInput.WriteLine(c);
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			Assert.True(p.ExitCode == 0, output + err.Result);
			Assert.True(err.Result == "", "the game threw:\n" + err.Result);
			return output;
		}
	}

	// The game's statics as a new run has them, read when the tests load, before any game code runs.
	static List<(FieldInfo field, object value)> firstValues;

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void ReadFirstValues() => firstValues = typeof(GameManager).Assembly.GetTypes()
		.Where(t => !t.ContainsGenericParameters && !t.Name.StartsWith("<"))
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();

	// Starts the game in this process as a new run would: the game's statics back to their first values (collections
	// emptied), then the host's start.
	public static void Start(string prefs)
	{
		foreach ((FieldInfo field, object value) in firstValues)
		{
			field.SetValue(null, value);
			value?.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(value, null);
		}
		UnityEngine.Random.seed = 1;
		Player.Start(prefs);
	}

	// Drops the game's in-memory prefs, so the next reads come from the prefs file.
	public static void DropMemoryPrefs()
	{
		foreach (FieldInfo f in typeof(PizzaPrefs).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			f.FieldType.GetMethod("Clear").Invoke(f.GetValue(null), null);
	}
}
