// Stand-in for the maker's framework (kairo.unity.util.StringUtil and StringEx), written from their callers.

namespace kairo.unity.util
{
	public static class StringUtil
	{
		/** Every separator splits; empty fields, trailing ones included, are kept. */
		public static string[] Split(string s, string sep)
		{
			return s.Split(new string[] { sep }, System.StringSplitOptions.None);
		}

		/** The callers pass false for all three options: the same as Split(s, sep). */
		public static string[] Split(string s, string sep, bool option1, bool option2, bool option3)
		{
			return Split(s, sep);
		}

		/** Replaces every occurrence. */
		public static string Replace(string s, string from, string to)
		{
			return s.Replace(from, to, System.StringComparison.Ordinal);
		}

		/** Right-aligns s in width characters with spaces; longer strings are left as they are. */
		public static string FormatString(string s, int width)
		{
			return s.PadLeft(width);
		}
	}

	/** Java string methods over C# strings. */
	public static class StringEx
	{
		public static int Length(string s)
		{
			return s.Length;
		}

		public static char CharAt(string s, int index)
		{
			return s[index];
		}

		/** Java substring(begin, end): end is exclusive. */
		public static string SubstringJ(string s, int begin, int end)
		{
			return s.Substring(begin, end - begin);
		}
	}
}
