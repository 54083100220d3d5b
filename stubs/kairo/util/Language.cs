// Stand-in for the maker's framework (kairo.unity.util.Language), written from its callers: the Japanese original, no translation.

namespace kairo.unity.util
{
	public static class Language
	{
		public static string GetLanguageCode()
		{
			return "ja-JP";
		}

		public static bool English()
		{
			return false;
		}

		public static string TranslateSoftLabel(string s)
		{
			return s;
		}

		public static string TranslateText(string s, bool flag)
		{
			return s;
		}
	}
}
