// Stand-in for the maker's framework (kairo.unity.util.Property), written from its callers: a save record of int, long, string, blob and nested Property arrays.
using java.io;

namespace kairo.unity.util
{
	/**
	 * Starts as deep copies of the defaults. ToByteArray writes every array with its current length
	 * (sub-Properties recursively); Load lays the saved values over the current ones, so an array
	 * keeps at least its default length and entries a save lacks keep their defaults.
	 * Layout (StreamUtil, big-endian): ints, lngs, strs, bins, pros, each as an int count
	 * (-1 for a null array) and its entries: int; long; bool present + string; int length
	 * (-1 for null) + bytes; bool present + nested Property.
	 */
	public class Property
	{
		public int[] ints;
		public long[] lngs;
		public string[] strs;
		public byte[][] bins;
		public Property[] pros;

		public Property(Property[] defP, int[] defI, long[] defL, string[] defS, byte[][] defB)
		{
			ints = defI == null ? new int[0] : (int[])defI.Clone();
			lngs = defL == null ? new long[0] : (long[])defL.Clone();
			strs = defS == null ? new string[0] : (string[])defS.Clone();
			bins = new byte[defB == null ? 0 : defB.Length][];
			for (int i = 0; i < bins.Length; i++)
			{
				bins[i] = defB[i] == null ? null : (byte[])defB[i].Clone();
			}
			pros = new Property[defP == null ? 0 : defP.Length];
			for (int i = 0; i < pros.Length; i++)
			{
				Property p = defP[i];
				pros[i] = p == null ? null : new Property(p.pros, p.ints, p.lngs, p.strs, p.bins);
			}
		}

		public byte[] ToByteArray()
		{
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			WriteTo(os);
			byte[] data = os.ToByteArray();
			os.Close();
			return data;
		}

		/** A null or empty record leaves the current values as they are. */
		public void Load(byte[] data)
		{
			if (data == null || data.Length == 0)
			{
				return;
			}
			ByteArrayInputStream _is = new ByteArrayInputStream(data);
			ReadFrom(_is);
			_is.Close();
		}

		private void WriteTo(OutputStream os)
		{
			StreamUtil.WriteInt(os, ints == null ? -1 : ints.Length);
			for (int i = 0; ints != null && i < ints.Length; i++)
			{
				StreamUtil.WriteInt(os, ints[i]);
			}
			StreamUtil.WriteInt(os, lngs == null ? -1 : lngs.Length);
			for (int i = 0; lngs != null && i < lngs.Length; i++)
			{
				StreamUtil.WriteLong(os, lngs[i]);
			}
			StreamUtil.WriteInt(os, strs == null ? -1 : strs.Length);
			for (int i = 0; strs != null && i < strs.Length; i++)
			{
				StreamUtil.WriteBoolean(os, strs[i] != null);
				if (strs[i] != null)
				{
					StreamUtil.WriteString(os, strs[i]);
				}
			}
			StreamUtil.WriteInt(os, bins == null ? -1 : bins.Length);
			for (int i = 0; bins != null && i < bins.Length; i++)
			{
				StreamUtil.WriteInt(os, bins[i] == null ? -1 : bins[i].Length);
				for (int j = 0; bins[i] != null && j < bins[i].Length; j++)
				{
					os.Write(bins[i][j]);
				}
			}
			StreamUtil.WriteInt(os, pros == null ? -1 : pros.Length);
			for (int i = 0; pros != null && i < pros.Length; i++)
			{
				StreamUtil.WriteBoolean(os, pros[i] != null);
				if (pros[i] != null)
				{
					pros[i].WriteTo(os);
				}
			}
		}

		private void ReadFrom(InputStream _is)
		{
			int n = StreamUtil.ReadInt(_is);
			if (n >= 0)
			{
				ints = Grow(ints, n);
				for (int i = 0; i < n; i++)
				{
					ints[i] = StreamUtil.ReadInt(_is);
				}
			}
			n = StreamUtil.ReadInt(_is);
			if (n >= 0)
			{
				lngs = Grow(lngs, n);
				for (int i = 0; i < n; i++)
				{
					lngs[i] = StreamUtil.ReadLong(_is);
				}
			}
			n = StreamUtil.ReadInt(_is);
			if (n >= 0)
			{
				strs = Grow(strs, n);
				for (int i = 0; i < n; i++)
				{
					if (StreamUtil.ReadBoolean(_is))
					{
						strs[i] = StreamUtil.ReadString(_is);
					}
				}
			}
			n = StreamUtil.ReadInt(_is);
			if (n >= 0)
			{
				bins = Grow(bins, n);
				for (int i = 0; i < n; i++)
				{
					int len = StreamUtil.ReadInt(_is);
					if (len >= 0)
					{
						bins[i] = new byte[len];
						for (int j = 0; j < len; j++)
						{
							bins[i][j] = (byte)StreamUtil.ReadByte(_is);
						}
					}
				}
			}
			n = StreamUtil.ReadInt(_is);
			if (n >= 0)
			{
				pros = Grow(pros, n);
				for (int i = 0; i < n; i++)
				{
					if (StreamUtil.ReadBoolean(_is))
					{
						if (pros[i] == null)
						{
							pros[i] = new Property(null, null, null, null, null);
						}
						pros[i].ReadFrom(_is);
					}
				}
			}
		}

		/** The current array, lengthened to n entries when shorter. */
		private static T[] Grow<T>(T[] arr, int n)
		{
			if (arr == null)
			{
				return new T[n];
			}
			if (arr.Length < n)
			{
				T[] grown = new T[n];
				System.Array.Copy(arr, grown, arr.Length);
				return grown;
			}
			return arr;
		}
	}
}
