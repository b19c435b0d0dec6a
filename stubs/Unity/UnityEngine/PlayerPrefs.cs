// Stand-in for UnityEngine.PlayerPrefs: kept in a plain text file, one "key=value" a line (setting PLAYER_PREFS,
// a path; default playerprefs.txt in the working folder), so a try can read or set a value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static bool dirty;
		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "playerprefs.txt"; } }

		public static void Load()
		{
			values = new Dictionary<string, string>();
			dirty = false;
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { dirty |= values.Remove(key); }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		/// <summary>
		/// Newlines become spaces here; Unity keeps them.
		/// </summary>
		public static void SetString(string key, string value) { values[key] = (value ?? "").Replace("\n", " "); dirty = true; }
		/// <summary>
		/// Values share one untyped store here, so GetInt parses a string set by SetString; Unity
		/// gives the default.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void Save() { dirty = true; Flush(); }

		internal static void Flush()
		{
			if (!dirty) return;
			dirty = false;
			File.WriteAllLines(FilePath, values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value));
		}
	}
}
