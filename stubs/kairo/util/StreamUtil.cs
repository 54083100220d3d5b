// Stand-in for the maker's framework (kairo.unity.util.StreamUtil), written from its callers: Java DataOutputStream/DataInputStream layout.
using System.Collections.Generic;
using System.IO;
using java.io;

namespace kairo.unity.util
{
	/** Big-endian values, IEEE floats and writeUTF strings (u16 length + modified UTF-8). Reading past the end throws EndOfStreamException. */
	public static class StreamUtil
	{
		public static void WriteInt(OutputStream os, int v)
		{
			os.Write(v >> 24);
			os.Write(v >> 16);
			os.Write(v >> 8);
			os.Write(v);
		}

		public static void WriteByte(OutputStream os, sbyte v)
		{
			os.Write(v);
		}

		public static void WriteShort(OutputStream os, short v)
		{
			os.Write(v >> 8);
			os.Write(v);
		}

		public static void WriteLong(OutputStream os, long v)
		{
			WriteInt(os, (int)(v >> 32));
			WriteInt(os, (int)v);
		}

		public static void WriteBoolean(OutputStream os, bool v)
		{
			os.Write(v ? 1 : 0);
		}

		public static void WriteString(OutputStream os, string s)
		{
			List<byte> bytes = new List<byte>();
			foreach (char c in s)
			{
				if (c >= 0x0001 && c <= 0x007f)
				{
					bytes.Add((byte)c);
				}
				else if (c <= 0x07ff)
				{
					bytes.Add((byte)(0xc0 | (c >> 6)));
					bytes.Add((byte)(0x80 | (c & 0x3f)));
				}
				else
				{
					bytes.Add((byte)(0xe0 | (c >> 12)));
					bytes.Add((byte)(0x80 | ((c >> 6) & 0x3f)));
					bytes.Add((byte)(0x80 | (c & 0x3f)));
				}
			}
			if (bytes.Count > 0xffff)
			{
				throw new IOException("string too long: " + bytes.Count + " bytes");
			}
			os.Write(bytes.Count >> 8);
			os.Write(bytes.Count);
			foreach (byte b in bytes)
			{
				os.Write(b);
			}
		}

		private static int ReadUnsigned(InputStream _is)
		{
			int b = _is.Read();
			if (b < 0)
			{
				throw new EndOfStreamException();
			}
			return b;
		}

		public static int ReadInt(InputStream _is)
		{
			int b0 = ReadUnsigned(_is);
			int b1 = ReadUnsigned(_is);
			int b2 = ReadUnsigned(_is);
			int b3 = ReadUnsigned(_is);
			return (b0 << 24) | (b1 << 16) | (b2 << 8) | b3;
		}

		public static sbyte ReadByte(InputStream _is)
		{
			return (sbyte)ReadUnsigned(_is);
		}

		public static short ReadShort(InputStream _is)
		{
			int b0 = ReadUnsigned(_is);
			int b1 = ReadUnsigned(_is);
			return (short)((b0 << 8) | b1);
		}

		public static long ReadLong(InputStream _is)
		{
			long hi = ReadInt(_is);
			long lo = ReadInt(_is) & 0xffffffffL;
			return (hi << 32) | lo;
		}

		public static bool ReadBoolean(InputStream _is)
		{
			return ReadUnsigned(_is) != 0;
		}

		public static float ReadFloat(InputStream _is)
		{
			return System.BitConverter.Int32BitsToSingle(ReadInt(_is));
		}

		public static string ReadString(InputStream _is)
		{
			int len = (ReadUnsigned(_is) << 8) | ReadUnsigned(_is);
			System.Text.StringBuilder sb = new System.Text.StringBuilder(len);
			int i = 0;
			while (i < len)
			{
				int b = ReadUnsigned(_is);
				i++;
				if (b < 0x80)
				{
					sb.Append((char)b);
				}
				else if ((b & 0xe0) == 0xc0 && i + 1 <= len)
				{
					int b1 = ReadUnsigned(_is);
					i++;
					sb.Append((char)(((b & 0x1f) << 6) | (b1 & 0x3f)));
				}
				else if ((b & 0xf0) == 0xe0 && i + 2 <= len)
				{
					int b1 = ReadUnsigned(_is);
					int b2 = ReadUnsigned(_is);
					i += 2;
					sb.Append((char)(((b & 0x0f) << 12) | ((b1 & 0x3f) << 6) | (b2 & 0x3f)));
				}
				else
				{
					throw new IOException("malformed string data");
				}
			}
			return sb.ToString();
		}
	}
}
