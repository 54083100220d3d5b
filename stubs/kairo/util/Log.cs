// Stand-in for the maker's framework (kairo.unity.util.Log), written from its callers: writes to stderr only when PROGRAM_LOG is set (Config.PRINT).
using kairo.common.cfg;

namespace kairo.unity.util
{
	public static class Log
	{

		public static void Info(object o)
		{
			if (Config.PRINT)
			{
				System.Console.Error.WriteLine(o);
			}
		}

		public static void Info(string s, object o)
		{
			if (Config.PRINT)
			{
				System.Console.Error.WriteLine(o == null ? s : s + " " + o);
			}
		}
	}
}
