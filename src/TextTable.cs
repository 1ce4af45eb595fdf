using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rows of a tab-separated table that Tables has loaded. The first line names the columns; each
/// later non-empty line is one row, a map from column name to cell (missing cells are "").
/// </summary>
public static class TextTable {
	public static List<Dictionary<string, string>> Load(string name){
		List<string> lines = new List<string>(Tables.GetTable(name).lines);
		lines.RemoveAll(string.IsNullOrEmpty);
		string[] columns = lines[0].Split('\t');
		List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		for(int i = 1; i < lines.Count; i++){
			string[] cells = lines[i].Split('\t');
			Dictionary<string, string> row = new Dictionary<string, string>();
			for(int c = 0; c < columns.Length; c++){
				row[columns[c]] = c < cells.Length ? cells[c].Trim() : string.Empty;
			}
			rows.Add(row);
		}
		return rows;
	}
}
