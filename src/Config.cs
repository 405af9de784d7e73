using System.Collections.Generic;
using UnityEngine;

public class Config
{
	// Rows of vardata, read in the column "NULL".
	public const int SpiritMax = 1;
	public const int ADForSpirit = 2;
	public const int ADForRevive = 3;

	public static Config Instance = new Config();

	public ConfigData vardata = new ConfigData("vardata");

	// Rows 1-7 are the login days, row 8 every later day.
	public ConfigData loginrewardsdata = new ConfigData("loginrewards");
}

/// <summary>
/// A table from a comma-separated file in Resources: a header of column names, then a row each,
/// named by its first cell.
/// </summary>
public class ConfigData
{
	private List<string> _columns = new List<string>();
	private Dictionary<string, string[]> _rows = new Dictionary<string, string[]>();

	public ConfigData(string file)
	{
		foreach (string line in Resources.Load<TextAsset>(file).text.Split('\n'))
		{
			string[] cells = line.Trim().Split(',');
			if (_columns.Count == 0)
			{
				_columns.AddRange(cells);
			}
			else if (cells[0] != string.Empty)
			{
				_rows[cells[0]] = cells;
			}
		}
	}

	public string getString(string row, string column)
	{
		return _rows[row][_columns.IndexOf(column)];
	}

	public int getInt(int row, string column)
	{
		return int.Parse(getString(row.ToString(), column));
	}
}
