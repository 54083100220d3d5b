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

		public int StringWidth(string text)
		{
			return StringWidth(text, size_);
		}

		public float StringWidthF(string text)
		{
			return StringWidthF(text, size_);
		}

		public static bool IsHalfWidth(char c)
		{
			return c < 0x80 || (c >= '\uff61' && c <= '\uff9f');
		}

		public static int StringWidth(string text, int size)
		{
			if (text == null)
			{
				return 0;
			}
			int halves = 0;
			int fulls = 0;
			foreach (char c in text)
			{
				if (IsHalfWidth(c))
				{
					halves++;
				}
				else
				{
					fulls++;
				}
			}
			return halves * size / 2 + fulls * size;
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
				w += IsHalfWidth(c) ? size / 2f : size;
			}
			return w;
		}
	}
}
