// Stand-in for NGUI's Localization (the real NGUI is not available here).
using System;
using System.Collections.Generic;
using System.IO;

public static class Localization
{
	static string mLanguage = "English";
	static Dictionary<string, string> mDictionary;

	/// <summary>
	/// This stub reads language files from disk beside the program, whereas NGUI loads each
	/// language as a TextAsset through Resources.
	/// </summary>
	static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources", "Localization"); } }

	// The languages whose "key = value" files ship in Resources/Localization.
	public static string[] knownLanguages
	{
		get
		{
			if (!Directory.Exists(Folder)) return new string[0];
			string[] files = Directory.GetFiles(Folder, "*.txt");
			for (int i = 0; i < files.Length; i++) files[i] = Path.GetFileNameWithoutExtension(files[i]);
			Array.Sort(files, StringComparer.Ordinal);
			return files;
		}
	}

	public static string language
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			mDictionary = null;
		}
	}

	// An unknown key comes back as itself.
	public static string Localize(string key)
	{
		if (mDictionary == null) mDictionary = Load(mLanguage);
		string value;
		return mDictionary.TryGetValue(key, out value) ? value : key;
	}

	static Dictionary<string, string> Load(string name)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		string path = Path.Combine(Folder, name + ".txt");
		if (!File.Exists(path)) return dict;
		foreach (string line in File.ReadAllLines(path))
		{
			int eq = line.IndexOf('=');
			if (eq <= 0 || line.StartsWith("//")) continue;
			dict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
		return dict;
	}
}
