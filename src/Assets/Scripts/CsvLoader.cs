using UnityEngine;
using System.Collections.Generic;

//Loads the game's data tables (csv files under Resources).
//First line = column names, every further line = one row (Dictionary column -> cell).
//A cell is a boxed int if it parses as int, otherwise the string.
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

		// Loaded in Awake so that Start methods, such as DefenseStageManager.CsvDataLoad, find the
		// tables filled.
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
			// A missing file gives an empty table, never null.
			return table;
		}

		string[] lines = data.text.Split('\n');
		string[] header = lines[0].Split(',');

		for(int i = 1; i < lines.Length; i++) {
			// Skips empty lines, such as the one after a trailing newline.
			if(lines[i].Length == 0) {
				continue;
			}

			// There is no quoting, so a comma inside a cell splits it. A row with fewer cells than
			// the header throws; extra cells are dropped.
			string[] cells = lines[i].Split(',');
			Dictionary<string, object> row = new Dictionary<string, object>();
			for(int c = 0; c < header.Length; c++) {
				// A repeated column name keeps the later column's value.
				row[header[c]] = CellValue(cells[c]);
			}
			table.Add(row);
		}

		return table;
	}

	//int, otherwise string
	private object CellValue (string cell) {
		int intValue;
		// "12" becomes the int 12, while "1.5" stays a string. Callers that cast with (int) need
		// the cell to parse.
		if(int.TryParse(cell, out intValue)) {
			return intValue;
		}
		return cell;
	}
}
