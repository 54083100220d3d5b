// Stand-in for the maker's framework (kairo.unity.util.Log), written from its callers: writes to stderr only when PROGRAM_LOG is set.

namespace kairo.unity.util
{
	public static class Log
	{
		private static bool Enabled()
		{
			return !string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("PROGRAM_LOG"));
		}

		public static void Info(object o)
		{
			if (Enabled())
			{
				System.Console.Error.WriteLine(o);
			}
		}

		public static void Info(string s, object o)
		{
			if (Enabled())
			{
				System.Console.Error.WriteLine(o == null ? s : s + " " + o);
			}
		}
	}
}
