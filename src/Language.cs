/*
 * The languages of the localization table, in the order of its columns.
 */
public static class Language
{
	public enum eLanguage { English, French, Italian, German, Spanish, Portugal, Russian, Korean, Japanese, Chinese }
}
