// Stand-in for the maker's framework: forwards Debug to UnityEngine.Debug for FormManager.cs, which imports kairo.unity.util but not UnityEngine.

namespace kairo.unity.util
{
	public static class Debug
	{
		public static void LogWarning(object o)
		{
			UnityEngine.Debug.LogWarning(o);
		}
	}
}
