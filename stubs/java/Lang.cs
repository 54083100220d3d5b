// Stand-in for the Java runtime shim (java.lang: JInteger, JString, JSystem, JMath, JThread), written from its callers.
using System.Globalization;

namespace java.lang
{
	public class JInteger
	{
		private readonly int value_;

		public JInteger(int value)
		{
			value_ = value;
		}

		public int IntValue()
		{
			return value_;
		}

		/** Integer.parseInt: an optional sign and decimal digits; anything else throws. */
		public static int ParseInt(string s)
		{
			return int.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		}
	}

	public static class JString
	{
		public static string ValueOf(int i)
		{
			return i.ToString(CultureInfo.InvariantCulture);
		}

		public static string ValueOf(long l)
		{
			return l.ToString(CultureInfo.InvariantCulture);
		}

		/** The character itself, not its code (SubForm.cs gathers digits one by one). */
		public static string ValueOf(char c)
		{
			return c.ToString();
		}
	}

	public static class JSystem
	{
		/** Wall-clock milliseconds since 1970, as in Java. */
		private static long clock_ = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

		/** The host's clock: it steps 1 ms on each call, so the frame pacing waits no real time. */
		public static long CurrentTimeMillis()
		{
			return System.Threading.Interlocked.Increment(ref clock_);
		}

		/** System.arraycopy: overlapping ranges copy as if through a temporary array. */
		public static void Arraycopy(object src, int srcPos, object dst, int dstPos, int len)
		{
			System.Array.Copy((System.Array)src, srcPos, (System.Array)dst, dstPos, len);
		}
	}

	public static class JMath
	{
		/** Math.abs: Integer.MIN_VALUE stays itself, no overflow exception. */
		public static int Abs(int a)
		{
			return a < 0 ? unchecked(-a) : a;
		}
	}

	public static class JThread
	{
		public static void Sleep(long millis)
		{
			System.Threading.Thread.Sleep((int)millis);
		}
	}
}
