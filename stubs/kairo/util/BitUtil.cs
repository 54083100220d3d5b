// Stand-in for the maker's framework (kairo.unity.util.BitUtil), written from its callers.

namespace kairo.unity.util
{
	public static class BitUtil
	{
		public static bool Check(int value, int bits)
		{
			return (value & bits) != 0;
		}
	}
}
