// Stand-in for the maker's framework: kairo.unity.ui.Seb (a blank sprite sheet: frames with no sprites, one placeholder layer, a bounding rect; drawing changes nothing), written from its callers.
namespace kairo.unity.ui
{
	public class Seb
	{
		public const int PLACEHOLDER_SIZE = 16;

		// One frame only.
		public int GetMaxFrame()
		{
			return 1;
		}

		// Advances its own animation: one frame, nothing to advance.
		public void Frame()
		{
		}

		// The sprites of a frame: none in a placeholder.
		public int[][] GetSprites(int frame)
		{
			return new int[0][];
		}

		// One sprite row: [1] image index 0, [2],[3] source x,y, [4],[5] w,h, [6],[7] offset,
		// [8],[9] flips, [10] alpha mode, [11] ARGB.
		public int[] GetSprite(int frame, int layer)
		{
			return new int[] { 0, 0, 0, 0, PLACEHOLDER_SIZE, PLACEHOLDER_SIZE, 0, 0, 0, 0, 0, unchecked((int)0xff000000) };
		}

		// {x, y, w, h} around the drawing point.
		public short[] GetBoundingRect(int frame)
		{
			return new short[] { -PLACEHOLDER_SIZE / 2, -PLACEHOLDER_SIZE / 2, PLACEHOLDER_SIZE, PLACEHOLDER_SIZE };
		}

		public void Draw(Graphics g, float x, float y, Image[] imgs)
		{
		}

		public void Draw(Graphics g, float x, float y, Image[] imgs, int frame)
		{
		}

		public void DrawFrame(Graphics g, float x, float y, Image[] imgs, int frame)
		{
		}

		public void DrawFrame(Graphics g, float x, float y, Image[] imgs, int frame, int extra)
		{
		}
	}
}
