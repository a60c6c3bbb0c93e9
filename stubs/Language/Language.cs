// Stand-in for the localisation asset's Language: Get(key, sheet) gives the text from a tab-separated data file
// (one "sheet<TAB>key<TAB>text" a line, "\n" in text for a line break), else the key. Without a sheet, any sheet's text.
using System;
using System.Collections.Generic;
using System.IO;

public static class Language
{
	static string path = Path.Combine(AppContext.BaseDirectory, "Language.tsv");
	static Dictionary<string, string> texts;

	public static string dataFile
	{
		get { return path; }
		set { path = value; texts = null; }
	}

	public static string Get(string key, string sheet = null)
	{
		if (texts == null)
		{
			texts = new Dictionary<string, string>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					string[] f = line.Split('\t', 3);
					if (f.Length < 3) continue;
					string text = f[2].Replace("\\n", "\n");
					texts[f[0] + "\t" + f[1]] = text;
					texts.TryAdd("\t" + f[1], text);
				}
		}
		string found;
		return key != null && texts.TryGetValue(sheet + "\t" + key, out found) ? found : key;
	}
}
