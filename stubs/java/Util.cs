// Stand-in for the Java runtime shim (java.util: Vector, Vector<T>, Random), written from its callers.
using System.Collections.Generic;

namespace java.util
{
	public class Vector<T>
	{
		protected readonly List<T> list_ = new List<T>();

		public Vector()
		{
		}

		public void AddElement(T obj)
		{
			list_.Add(obj);
		}

		public T ElementAt(int index)
		{
			return list_[index];
		}

		public int Size()
		{
			return list_.Count;
		}
	}

	/** java.util.Vector of objects; Java argument order. */
	public class Vector : Vector<object>
	{
		public Vector()
		{
		}

		public void RemoveAllElements()
		{
			list_.Clear();
		}

		public void RemoveElementAt(int index)
		{
			list_.RemoveAt(index);
		}

		public object FirstElement()
		{
			if (list_.Count == 0)
			{
				throw new System.InvalidOperationException("Vector is empty");
			}
			return list_[0];
		}

		public object LastElement()
		{
			if (list_.Count == 0)
			{
				throw new System.InvalidOperationException("Vector is empty");
			}
			return list_[list_.Count - 1];
		}

		public void SetElementAt(object obj, int index)
		{
			list_[index] = obj;
		}

		public void InsertElementAt(object obj, int index)
		{
			list_.Insert(index, obj);
		}
	}

	/** java.util.Random: the 48-bit linear congruential generator, so seeded sequences match Java's. */
	public class Random
	{
		private const long MULTIPLIER = 0x5DEECE66DL;
		private const long ADDEND = 0xBL;
		private const long MASK = (1L << 48) - 1;
		private static long seedUniquifier_ = 8682522807148012L;
		private long seed_;

		public Random()
		{
			seedUniquifier_ = unchecked(seedUniquifier_ * 1181783497276652981L);
			SetSeed(seedUniquifier_ ^ System.DateTime.UtcNow.Ticks);
		}

		public void SetSeed(long seed)
		{
			seed_ = (seed ^ MULTIPLIER) & MASK;
		}

		private int Next(int bits)
		{
			seed_ = unchecked(seed_ * MULTIPLIER + ADDEND) & MASK;
			return (int)(seed_ >> (48 - bits));
		}

		/** Any int, of either sign. */
		public int NextInt()
		{
			return Next(32);
		}
	}
}
