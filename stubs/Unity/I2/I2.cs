// Stand-in for I2 Localization: terms read from Resources/I2Languages.csv (columns Key,English); language "en".
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, string> terms;
		/// <summary>
		/// Fixed at "en" in this stub, whereas I2 reports the language currently selected.
		/// </summary>
		public static string CurrentLanguageCode { get { return "en"; } }

		/// <summary>
		/// FixForRTL is ignored here; I2 uses it to fix right-to-left text.
		/// </summary>
		public static string GetTermTranslation(string term, bool FixForRTL = true)
		{
			if (terms == null) terms = Load();
			return terms.TryGetValue(term, out string text) ? text : null;
		}

		static Dictionary<string, string> Load()
		{
			Dictionary<string, string> table = new Dictionary<string, string>();
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv");
			if (!File.Exists(path)) return table;
			foreach (string line in File.ReadLines(path))
			{
				List<string> cells = Split(line);
				if (cells.Count >= 2 && cells[0] != "Key") table[cells[0]] = cells[1].Replace("\\n", "\n");
			}
			return table;
		}

		static List<string> Split(string line)
		{
			List<string> cells = new List<string>();
			System.Text.StringBuilder cell = new System.Text.StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
				else if (c == '"') quoted = !quoted;
				else if (c == ',' && !quoted) { cells.Add(cell.ToString()); cell.Clear(); }
				else cell.Append(c);
			}
			cells.Add(cell.ToString());
			return cells;
		}
	}
}
