// Stand-in for the maker's framework: kairo.unity.ui.GamePad (no pad: mode 0, the normal soft-key layout), written from its callers.
namespace kairo.unity.ui
{
	public class GamePad
	{
		private static GamePad instance_ = null;

		public static GamePad GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new GamePad();
			}
			return instance_;
		}

		public int GetMode()
		{
			return 0;
		}
	}
}
