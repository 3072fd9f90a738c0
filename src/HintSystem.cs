/*
 * Supplies loading-screen text: hints are picked at random and slogans in a fixed rotation whose
 * position survives restarts through PlayerPrefs. Both lists are built lazily on first access and
 * hold localization keys, which Slogen and Hint translate every time Name is read.
 */
using System.Collections.Generic;
using UnityEngine;

public class HintSystem
{
	private static List<Slogen> _slogens;


	public static List<Hint> Hints
	{
		get
		{
			if(_hints == null)
			{
				_hints = new List<Hint>();
				_hints.Add(new Hint("HINT_1"));
				_hints.Add(new Hint("HINT_2"));
				_hints.Add(new Hint("HINT_3"));
				_hints.Add(new Hint("HINT_4"));
				_hints.Add(new Hint("HINT_5"));
				_hints.Add(new Hint("HINT_6"));
				_hints.Add(new Hint("HINT_7"));
				_hints.Add(new Hint("HINT_8"));
				_hints.Add(new Hint("HINT_9"));
				_hints.Add(new Hint("HINT_10"));
			}
			return _hints;
		}
	}

	private static List<Hint> _hints = null;

	public static string GetRandomHint()
	{
		// Random.Range with int arguments excludes the upper bound, so any of the ten hints can
		// come back, repeats included.
		return Hints[Random.Range(0, Hints.Count)].Name;
	}


	public static List<Slogen> Slogens
	{
		get
		{
			if (_slogens == null)
			{
				_slogens = new List<Slogen>();
				_slogens.Add(new Slogen("SLOGEN_1"));
				_slogens.Add(new Slogen("SLOGEN_2"));
				_slogens.Add(new Slogen("SLOGEN_3"));
				_slogens.Add(new Slogen("SLOGEN_4"));
				_slogens.Add(new Slogen("SLOGEN_5"));
				_slogens.Add(new Slogen("SLOGEN_6"));
				_slogens.Add(new Slogen("SLOGEN_7"));
				_slogens.Add(new Slogen("SLOGEN_8"));
				_slogens.Add(new Slogen("SLOGEN_9"));
			}
			return _slogens;
		}
	}


	public static string GetNextSlogen() //get the ORDERED slogen, not random
	{
		// Wraps the stored index: a saved 9 with nine slogans becomes 0, SLOGEN_1 is returned, and
		// 1 is saved through the setter.
		if (SlogenIndex >= Slogens.Count)
		{
			SlogenIndex = 0;
		}
		return Slogens[SlogenIndex++].Name; // index++  increments AFTER lookup
	}

	public static int SlogenIndex
	{
		get
		{
			return PlayerPrefs.GetInt("hr_slogenindex", 0);
		}
		set
		{
			PlayerPrefs.SetInt("hr_slogenindex", value);
		}
	}
}

public class Slogen
{
	private string _name;

	public Slogen(string name)
	{
		_name = name;
	}

	public string Name
	{
		get { return Localization.Localize(_name); }
	}
}

public class Hint
{
	private string _name;
	
	public Hint(string name)
	{
		_name = name;
	}
	
	public string Name
	{
		get { return Localization.Localize(_name); }
	}
}
