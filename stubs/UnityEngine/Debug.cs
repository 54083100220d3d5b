// Stand-in for Unity's UnityEngine.Debug (log lines go to standard error), written from its callers.
namespace UnityEngine
{
	public class Debug
	{
		public static void LogWarning(object message)
		{
			System.Console.Error.WriteLine("warning: " + message);
		}
	}
}
