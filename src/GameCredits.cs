/*
 * The credits the options screen scrolls: a localized title and the names under it.
 */
using System.Collections.Generic;

public class GameCredits
{
	public string Title;
	public string[] Names;

	/// <summary>
	/// Only the title is localized, and only once, when the entry is built; the names are kept as
	/// given, so a later language change needs new entries.
	/// </summary>
	public GameCredits(string titleKey, params string[] names)
	{
		Title = Localization.Localize(titleKey);
		Names = names;
	}

	/// <summary>
	/// Builds a fresh list of six entries on every call, in this order, with each title localized
	/// at that moment.
	/// </summary>
	public static List<GameCredits> GetGameCredits()
	{
		List<GameCredits> credits = new List<GameCredits>();
		credits.Add(new GameCredits("CREDITS_developer", "Games graphics and media"));
		credits.Add(new GameCredits("CREDITS_design", "Lead designer", "Level designer"));
		credits.Add(new GameCredits("CREDITS_programming", "Lead programmer", "Programmer"));
		credits.Add(new GameCredits("CREDITS_graphics", "Art director", "3D artist", "2D artist"));
		credits.Add(new GameCredits("CREDITS_sound", "Composer", "Sound designer"));
		credits.Add(new GameCredits("CREDITS_testing", "QA lead", "Testers"));
		return credits;
	}
}
