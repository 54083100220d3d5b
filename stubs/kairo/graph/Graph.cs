// Stand-in for the maker's framework (kairo.unity.graph.Graph), written from its callers: interpolation between two values.

namespace kairo.unity.graph
{
	public static class Graph
	{
		/** Linear: from + (to - from) * pos / steps in int arithmetic; from before the start, to at or after the end. */
		public static int Easing(int from, int to, int steps, int pos)
		{
			return Easing(from, to, steps, pos, 0);
		}

		/**
		 * Mode 0 is linear. Another mode bends the curve by |mode| percent (at most 100):
		 * positive decelerates (fast start, ease-out), negative accelerates (slow start, ease-in).
		 */
		public static int Easing(int from, int to, int steps, int pos, int mode)
		{
			if (steps <= 0 || pos >= steps)
			{
				return to;
			}
			if (pos <= 0)
			{
				return from;
			}
			int diff = to - from;
			int linear = diff * pos / steps;
			if (mode == 0)
			{
				return from + linear;
			}
			long sq = (long)steps * steps;
			int curved;
			if (mode > 0)
			{
				long rest = steps - pos;
				curved = diff - (int)(diff * rest * rest / sq);
			}
			else
			{
				curved = (int)(diff * (long)pos * pos / sq);
			}
			int strength = mode < 0 ? -mode : mode;
			if (strength > 100)
			{
				strength = 100;
			}
			return from + linear + (curved - linear) * strength / 100;
		}
	}
}
