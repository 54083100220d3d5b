// Stand-in for the Java runtime shim (java.io: InputStream, OutputStream and the byte-array streams), written from its callers.
using System.Collections.Generic;

namespace java.io
{
	public abstract class InputStream
	{
		/** The next byte 0-255, or -1 at the end. */
		public abstract int Read();

		public virtual void Close()
		{
		}
	}

	public abstract class OutputStream
	{
		/** Writes the low 8 bits of b. */
		public abstract void Write(int b);

		public virtual void Close()
		{
		}
	}

	public class ByteArrayInputStream : InputStream
	{
		private readonly byte[] buf_;
		private int pos_;

		public ByteArrayInputStream(byte[] buf)
		{
			buf_ = buf;
			pos_ = 0;
		}

		public override int Read()
		{
			return pos_ < buf_.Length ? buf_[pos_++] : -1;
		}
	}

	public class ByteArrayOutputStream : OutputStream
	{
		private readonly List<byte> buf_ = new List<byte>();

		public ByteArrayOutputStream()
		{
		}

		public override void Write(int b)
		{
			buf_.Add((byte)b);
		}

		/** A copy of the bytes written so far. */
		public byte[] ToByteArray()
		{
			return buf_.ToArray();
		}
	}
}
