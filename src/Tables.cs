/*
 * Loads text tables and parses their cells. TableBase offers row helpers: GetCell falls back to a
 * default for a null column, an out-of-range index or an empty cell; GetInt parses that cell;
 * GetPrice reads comma-separated "good:count" pairs. Tables holds the Table entries; LoadTables
 * reads file text when fromFile is set and splits each text into lines. DownloadTable is a
 * coroutine that fills text from a url, and GetTable finds a table by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TableBase : MonoBehaviour
{
	public static ItemPrice[] GetPrice(string cell)
	{
		// E.g. "wood:5, stone:2" gives two prices, wood 5 and stone 2; every entry needs a colon
		// and an integer, or parsing throws.
		if(cell == string.Empty) return new ItemPrice[0];

		string[] tempPrices = cell.Split(',');
		ItemPrice[] prices = new ItemPrice[tempPrices.Length];

		int i = 0;
		foreach(string tempPrice in tempPrices)
		{
			string[] goodAndCount = tempPrice.Trim().Split(':');
			prices[i] = new ItemPrice(goodAndCount[0], int.Parse(goodAndCount[1]));
			i++;
		}

		return prices;
	}

	public static string GetCell(string[] row, object column, string defaultValue = "")
	{
		if(column == null) return defaultValue;
		int pos = (int)column;
		if(row.Length <= pos) return defaultValue;
		string cell = row[pos];
		if(cell == string.Empty) return defaultValue;
		return cell;
	}

	public static int GetInt(string[] row, object column, int defaultValue = 0)
	{
		// The default is passed as text, so a missing cell parses back to defaultValue.
		string cell = GetCell(row, column, defaultValue.ToString());
		if(cell == string.Empty) return 0;
		return int.Parse(cell);
	}
}

[System.Serializable]
public class Table
{
	public string name; // table name
	public string url; // download url
	[System.NonSerialized] public string text;
	public string file;		// text file
	[System.NonSerialized] public string[] lines;
}

public class Tables : MonoBehaviour {
	public bool online;
	public bool fromFile;
	public Table[] tables;

	public static Tables instance;
	void Awake()
	{
		instance = this;
	}

	public static void Load()
	{
		instance.LoadTables(false);
	}

	public void LoadTables(bool forceOnline = false)
	{
		foreach(Table table in tables)
		{
			if(fromFile && table.file != string.Empty)
			{
				string tableText = LoadFromFile(table.file);
				if(tableText != string.Empty)
				{
					table.text = tableText;
				}
			}

			// When no file is read, text from an earlier download is kept and split here.
			if(!string.IsNullOrEmpty(table.text))
			{
				// Splitting on both characters leaves an empty entry inside each CRLF, so "a\r\nb"
				// yields "a", "", "b".
				table.lines = table.text.Split(new char[]{'\r', '\n'});
			}
		}
	}

	public static IEnumerator DownloadTable(Table table)
	{
		if(table.url != string.Empty)
		{
			WWW www = new WWW(table.url);
			Debug.Log("download table from " + table.url);
			yield return www;
			
			if(www.isDone && www.text != string.Empty)
			{
				table.text = www.text;
			}
		}
	}

	public static Table GetTable(string name)
	{
		foreach(Table table in instance.tables)
		{
			if(table.name == name)
				return table;
		}
		return null;
	}

	public static string LoadFromFile(string filePath)
	{
		string returnText;
		
		if(filePath.StartsWith("/Resources"))
		{
			// Substring(11) removes "/Resources/", so "/Resources/Tables/items" becomes
			// "Tables/items", the extensionless form Resources.Load takes.
			filePath = filePath.Substring(11);
			TextAsset textDocument = (TextAsset)Resources.Load(filePath, typeof (TextAsset));
			returnText = textDocument.text;
		}
		else
		{
			// Other paths are relative to Application.dataPath and get ".txt" appended.
			System.IO.StreamReader theReader = new System.IO.StreamReader(Application.dataPath + filePath + ".txt");
			returnText = theReader.ReadToEnd();
			theReader.Close();
		}
		
		return returnText;
	}
}
