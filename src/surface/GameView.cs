using kairo.unity.surface;
using kairo.unity.ui;

namespace surface
{
	// The game's screen over kairo.unity.surface: its size and the touch areas the forms add while they draw.
	public class GameView : SurfaceManagerBase
	{
		private static GameView instance_ = null;

		public static GameView GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new GameView();
			}
			return instance_;
		}

		public int GetGameWidth()
		{
			return cfg.MyConfig.GAMESCREEN_WIDTH;
		}

		public int GetGameHeight()
		{
			return cfg.MyConfig.SCREEN_HEIGHT;
		}

		// The side soft-key bar: none in portrait.
		public int GetSideSoftWidth()
		{
			return 0;
		}

		// The whole screen.
		public static void AddTouch(int type)
		{
			AddTouch(type, null);
		}

		public static void AddTouch(int type, TouchOption option)
		{
			GameView view = GetInstance();
			view.AddTouchArea(type, 0, 0, view.GetGameWidth(), view.GetGameHeight(), 0, option);
		}

		// A rectangle relative to g's origin.
		public static void AddTouch(Graphics g, int type, int x, int y, int w, int h, int value)
		{
			AddTouch(g, type, x, y, w, h, value, null);
		}

		public static void AddTouch(Graphics g, int type, int x, int y, int w, int h, int value, TouchOption option)
		{
			GetInstance().AddTouchArea(type, x + g.GetOriginX(), y + g.GetOriginY(), w, h, value, option);
		}

		// The bounding rect of a sprite sheet's frame drawn at (x, y).
		public static void AddTouch(Graphics g, int type, int x, int y, Seb seb, int frame, int value)
		{
			short[] rect = seb.GetBoundingRect(frame);
			GetInstance().AddTouchArea(type, x + rect[0] + g.GetOriginX(), y + rect[1] + g.GetOriginY(), rect[2], rect[3], value, null);
		}
	}
}
