// Stand-in for the maker's framework: kairo.unity.ui.Image (a blank placeholder with a size; no pixels), written from its callers.
namespace kairo.unity.ui
{
	public class Image
	{
		// The callers pass -1 for both.
		public enum Format
		{
		}

		public enum Filter
		{
		}

		public const int PLACEHOLDER_SIZE = 256;

		public static Image Load(byte[] data, Format format, Filter filter)
		{
			return new Image();
		}

		public void SetName(string name)
		{
		}

		public void LoadOptimize(byte[] data, object option)
		{
		}

		public int GetWidth()
		{
			return PLACEHOLDER_SIZE;
		}

		public int GetHeight()
		{
			return PLACEHOLDER_SIZE;
		}

		public void Dispose()
		{
		}
	}
}
