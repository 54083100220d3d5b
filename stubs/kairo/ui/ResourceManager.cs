// Stand-in for the maker's framework: kairo.unity.ui.ResourceManager (placeholder sprite sheets, images and silent sounds; no archive is read), written from its callers.
namespace kairo.unity.ui
{
	public class ResourceManager
	{
		public const int PLACEHOLDER_COUNT = 100;

		public Seb[] seb;
		public Image[] img;
		public string[][] list_;
		public Sound[] sound;

		// The .inf names and the rest pick an archive's contents; placeholders stand for them all.
		public ResourceManager(string imgInf, string sebInf, object a, object b, object c, object d, object e)
		{
			Fill();
		}

		private void Fill()
		{
			seb = new Seb[PLACEHOLDER_COUNT];
			img = new Image[PLACEHOLDER_COUNT];
			sound = new Sound[PLACEHOLDER_COUNT];
			for (int i = 0; i < PLACEHOLDER_COUNT; i++)
			{
				seb[i] = new Seb();
				img[i] = new Image();
				sound[i] = new Sound();
			}
			list_ = new string[4][];
			for (int k = 0; k < list_.Length; k++)
			{
				list_[k] = new string[PLACEHOLDER_COUNT];
				for (int i = 0; i < PLACEHOLDER_COUNT; i++)
				{
					list_[k][i] = "res" + k + "_" + i;
				}
			}
		}

		// Loads from an archive record; the archive may be null (none is shipped).
		public void Load(byte[] archive, int n)
		{
		}

		public void Dispose()
		{
		}

		public void DrawSeb(Graphics g, float x, float y, int sebIndex)
		{
		}

		public void DrawSeb(Graphics g, float x, float y, int sebIndex, int frame)
		{
		}

		public void DrawSeb(Graphics g, float x, float y, int sebIndex, int frame, int extra)
		{
		}

		public static Image LoadImage(object source)
		{
			return new Image();
		}
	}

	// A sound of a ResourceManager: silent, never playing.
	public class Sound
	{
		public const int STATE_STOP = 0;

		public int GetState()
		{
			return STATE_STOP;
		}

		public void Stop()
		{
		}
	}
}
