using UnityEngine;
using System.Collections.Generic;

//Loads the game's data tables (csv files under Resources).
//First line = column names, every further line = one row (Dictionary column -> cell).
//A cell is a boxed int if it parses as int, a boxed long if it is a whole number beyond int, otherwise the string.
public class CsvLoader : MonoBehaviour {

	public static CsvLoader Instance;

	public List<Dictionary<string, object>> monData;
	public List<Dictionary<string, object>> waveData;
	public List<Dictionary<string, object>> finalBossData;
	public List<Dictionary<string, object>> bossMobData;
	public List<Dictionary<string, object>> ninjaData;
	public List<Dictionary<string, object>> ninjaLevelData;
	public List<Dictionary<string, object>> heroData;
	public List<Dictionary<string, object>> heroLevelData;
	public List<Dictionary<string, object>> skillLevelData;
	public List<Dictionary<string, object>> soulData;
	public List<Dictionary<string, object>> dungeonInfoData;
	public List<Dictionary<string, object>> idmoninfoData;

	void Awake () {
		if(Instance != null && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);

		monData = Read("monData");
		waveData = Read("waveData");
		finalBossData = Read("finalBossData");
		bossMobData = Read("bossMobData");
		ninjaData = Read("ninjaData");
		ninjaLevelData = Read("ninjaLevelData");
		heroData = Read("heroData");
		heroLevelData = Read("heroLevelData");
		skillLevelData = Read("skillLevelData");
		soulData = Read("soulData");
		dungeonInfoData = Read("dungeonInfoData");
		idmoninfoData = Read("idmoninfoData");
	}

	//reads one csv table into a list of rows
	private List<Dictionary<string, object>> Read (string fileName) {
		List<Dictionary<string, object>> table = new List<Dictionary<string, object>>();

		TextAsset data = Resources.Load<TextAsset>(fileName);
		if(data == null) {
			Debug.LogError("CsvLoader: no table " + fileName);
			return table;
		}

		string[] lines = data.text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
		List<string> header = SplitLine(lines[0].TrimStart('\uFEFF'));
		for(int h = 0; h < header.Count; h++) {
			header[h] = header[h].Trim();
		}

		for(int i = 1; i < lines.Length; i++) {
			if(lines[i].Trim().Length == 0) {
				continue;
			}

			List<string> cells = SplitLine(lines[i]);
			Dictionary<string, object> row = new Dictionary<string, object>();
			for(int c = 0; c < header.Count; c++) {
				string cell = c < cells.Count ? cells[c].Trim() : string.Empty;
				row[header[c]] = CellValue(cell);
			}
			table.Add(row);
		}

		return table;
	}

	//int, then long, then string
	private object CellValue (string cell) {
		int intValue;
		if(int.TryParse(cell, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out intValue)) {
			return intValue;
		}
		long longValue;
		if(long.TryParse(cell, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out longValue)) {
			return longValue;
		}
		return cell;
	}

	//splits on commas; a cell may be quoted ("a,b"), "" inside quotes is one quote
	private List<string> SplitLine (string line) {
		List<string> cells = new List<string>();
		System.Text.StringBuilder cell = new System.Text.StringBuilder();
		bool quoted = false;

		for(int i = 0; i < line.Length; i++) {
			char ch = line[i];
			if(quoted && ch == '"' && i + 1 < line.Length && line[i + 1] == '"') {
				cell.Append('"');
				i++;
			} else if(ch == '"') {
				quoted = !quoted;
			} else if(ch == ',' && !quoted) {
				cells.Add(cell.ToString());
				cell.Length = 0;
			} else {
				cell.Append(ch);
			}
		}
		cells.Add(cell.ToString());

		return cells;
	}
}
