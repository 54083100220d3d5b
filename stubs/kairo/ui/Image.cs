// Stand-in for the maker's framework: kairo.unity.ui.Image (a blank placeholder with a size; no pixels), written from its callers.
namespace kairo.unity.ui
{
	public class Image
	{
		public enum Format
		{
			DEFAULT = 0
		}

		public enum Filter
		{
			DEFAULT = 0
		}

		public const int PLACEHOLDER_SIZE = 256;

		private int width_;
		private int height_;
		private string name_;

		public Image() : this(PLACEHOLDER_SIZE, PLACEHOLDER_SIZE)
		{
		}

		public Image(int width, int height)
		{
			width_ = width;
			height_ = height;
		}

		public static Image Load(byte[] data, Format format, Filter filter)
		{
			return new Image();
		}

		public void SetName(string name)
		{
			name_ = name;
		}

		public void LoadOptimize(byte[] data, object option)
		{
		}

		public int GetWidth()
		{
			return width_;
		}

		public int GetHeight()
		{
			return height_;
		}

		public void Dispose()
		{
		}
	}
}
