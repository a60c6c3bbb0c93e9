using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In-memory prefs: each key is read from PlayerPrefs on its first use and then kept here. Set
/// changes only memory; SaveToDisk writes the changed keys through PlayerPrefs.
/// </summary>
public static class PizzaPrefs
{
	static Dictionary<string, int> ints = new Dictionary<string, int>();
	static Dictionary<string, float> floats = new Dictionary<string, float>();
	static HashSet<string> changed = new HashSet<string>();

	public static int GetInt(string key, int defaultValue)
	{
		int value;
		if(ints.TryGetValue(key, out value))
		{
			return value;
		}
		// A key missing on disk is not cached, so each caller still gets its own default.
		if(!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}
		value = PlayerPrefs.GetInt(key, defaultValue);
		ints[key] = value;
		return value;
	}

	public static void SetInt(string key, int value)
	{
		ints[key] = value;
		changed.Add(key);
	}

	public static float GetFloat(string key, float defaultValue)
	{
		float value;
		if(floats.TryGetValue(key, out value))
		{
			return value;
		}
		if(!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}
		value = PlayerPrefs.GetFloat(key, defaultValue);
		floats[key] = value;
		return value;
	}

	public static void SetFloat(string key, float value)
	{
		floats[key] = value;
		changed.Add(key);
	}

	public static void SaveToDisk()
	{
		foreach(string key in changed)
		{
			if(ints.ContainsKey(key))
			{
				PlayerPrefs.SetInt(key, ints[key]);
			}
			else
			{
				PlayerPrefs.SetFloat(key, floats[key]);
			}
		}
		changed.Clear();
		PlayerPrefs.Save();
	}
}
