// Stand-in for UnityEngine.PlayerPrefs (Unity 4 API): kept in memory, and in the text file at filePath (null = memory
// only), one "key<TAB>int|float<TAB>value" line each. The file is read on first use after filePath is set; Save writes it.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, object> prefs;

		public static string filePath { get => path; set { path = value; prefs = null; } }

		static Dictionary<string, object> P
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (path != null && File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] f = line.Split('\t');
						if (f.Length != 3) continue;
						prefs[Regex.Unescape(f[0])] = f[1] == "int" ? int.Parse(f[2], CultureInfo.InvariantCulture) : (object)float.Parse(f[2], CultureInfo.InvariantCulture);
					}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => P.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => P.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static void SetInt(string key, int value) => P[key] = value;
		public static void SetFloat(string key, float value) => P[key] = value;
		public static bool HasKey(string key) => P.ContainsKey(key);

		public static void Save()
		{
			if (path == null) return;
			File.WriteAllLines(path, P.Select(kv => Esc(kv.Key) + "\t" + (kv.Value is int i ? "int\t" + i.ToString(CultureInfo.InvariantCulture)
				: "float\t" + ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture))));
		}

		static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
	}
}
