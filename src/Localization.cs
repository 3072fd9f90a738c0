/*
 * Translates keys through the tab-separated table in Resources/Localization.txt: a header line,
 * then a key and one column per Language.eLanguage. An empty cell falls back to English and an
 * unknown key comes back as it is. The chosen language is kept in PlayerPrefs ("language").
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	private static Localization _instance;

	public static Localization Instance
	{
		get
		{
			if (_instance == null)
				_instance = new Localization();
			return _instance;
		}
	}

	public Language.eLanguage CurrentLanguageId { get; private set; }

	private Dictionary<string, string[]> _table;

	public void Load()
	{
		CurrentLanguageId = (Language.eLanguage)PlayerPrefs.GetInt("language", (int)Language.eLanguage.English);
	}

	public void ChangeNextLanguage()
	{
		int next = ((int)CurrentLanguageId + 1) % Enum.GetValues(typeof(Language.eLanguage)).Length;
		CurrentLanguageId = (Language.eLanguage)next;
		PlayerPrefs.SetInt("language", next);
		PlayerPrefs.Save();

		// The gamepad hint keeps its texts, so it is told too.
		if (CGame.Instance != null && CGame.Instance.GamepadCanvas != null)
			CGame.Instance.GamepadCanvas.Refresh();
	}

	public static string Localize(string key)
	{
		string[] row;
		if (!Instance.Table.TryGetValue(key, out row))
			return key;

		int column = 1 + (int)Instance.CurrentLanguageId;
		if (column < row.Length && row[column].Length > 0)
			return row[column];
		return row.Length > 1 ? row[1] : key;
	}

	private Dictionary<string, string[]> Table
	{
		get
		{
			if (_table == null)
			{
				_table = new Dictionary<string, string[]>();
				string[] lines = Resources.Load<TextAsset>("Localization").text.Split('\n');
				for (int i = 1; i < lines.Length; i++)
				{
					string[] cells = lines[i].TrimEnd('\r').Split('\t');
					if (cells[0].Length > 0)
						_table[cells[0]] = cells;
				}
			}
			return _table;
		}
	}
}
