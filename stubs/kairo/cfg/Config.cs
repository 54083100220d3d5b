// Stand-in for the maker's framework (kairo.common.cfg.Config), written from its callers: debug flags off unless PROGRAM_DEBUG=1, always the trial version.

namespace kairo.common.cfg
{
	public static class Config
	{
		/** Debug behaviour (load checks, debug keys, 1 fps on '*'): on only with PROGRAM_DEBUG=1. */
		public static bool DEBUG = System.Environment.GetEnvironmentVariable("PROGRAM_DEBUG") == "1";
		public static bool DEBUG_SLOW = DEBUG;
		public static bool DEBUG_CMD = DEBUG;

		/** Printing caught exceptions: on when PROGRAM_LOG is set; Log writes only then. */
		public static bool PRINT = !string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("PROGRAM_LOG"));

		/** The trial check; nothing can turn it off. */
		public static readonly bool TRIAL_VERSION = true;
	}
}
