// Stand-in for the maker's framework: kairo.unity.ui.Font (a size and the width rule: half the size for ASCII and half-width kana, the size otherwise), written from its callers.
namespace kairo.unity.ui
{
	public class Font
	{
		public const int DEFAULT_SIZE = 12;

		private int size_ = DEFAULT_SIZE;

		public int GetSize()
		{
			return size_;
		}

		public void SetSize(int size)
		{
			size_ = size;
		}

		// The width rounded down.
		public int StringWidth(string text)
		{
			return (int)StringWidthF(text, size_);
		}

		public float StringWidthF(string text)
		{
			return StringWidthF(text, size_);
		}

		// Half the size for ASCII and half-width kana, the size otherwise.
		public static float CharWidthF(char c, int size)
		{
			return c < 0x80 || (c >= '\uff61' && c <= '\uff9f') ? size / 2f : size;
		}

		public static float StringWidthF(string text, int size)
		{
			if (text == null)
			{
				return 0f;
			}
			float w = 0f;
			foreach (char c in text)
			{
				w += CharWidthF(c, size);
			}
			return w;
		}
	}
}
