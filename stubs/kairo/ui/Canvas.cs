// Stand-in for the maker's framework: kairo.unity.ui.Canvas (the key set the host presses for one frame, the frame's Graphics, the surface manager; vibration and browser are plain stand-ins), written from its callers.
using kairo.unity.surface;

namespace kairo.unity.ui
{
	public class Canvas
	{
		public const int KEY_NUM0 = 1 << 0;
		public const int KEY_STAR = 1 << 10;
		public const int KEY_POUND = 1 << 11;
		public const int KEY_LEFT = 1 << 16;
		public const int KEY_UP = 1 << 17;
		public const int KEY_RIGHT = 1 << 18;
		public const int KEY_DOWN = 1 << 19;
		public const int KEY_SELECT = 1 << 20;
		public const int KEY_SOFT1 = 1 << 21;
		public const int KEY_SOFT2 = 1 << 22;

		private static Canvas instance_ = null;

		private Graphics graphics_ = new Graphics();
		private int pendingKeys_;
		private int keys_;
		private int usedKeys_;

		public static Canvas GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new Canvas();
			}
			return instance_;
		}

		// The Graphics every form draws into.
		public Graphics GetGraphics()
		{
			return graphics_;
		}

		// Host: presses the keys (bits) for the next frame only.
		public void PressKey(int bits)
		{
			pendingKeys_ |= bits;
		}

		// Framework: starts a frame with the keys pressed since the last one.
		public void BeginFrame()
		{
			keys_ = pendingKeys_;
			pendingKeys_ = 0;
			usedKeys_ = 0;
		}

		// Framework: presses keys on the current frame (a tap applied at its start).
		public void PressKeyNow(int bits)
		{
			keys_ |= bits;
		}

		public bool CheckKeyState(int bits)
		{
			return (keys_ & bits) != 0;
		}

		public bool CheckKeyPulse(int bits)
		{
			return (keys_ & ~usedKeys_ & bits) != 0;
		}

		// A key is down for one frame only: a repeat is a pulse.
		public bool CheckKeyRepeat(int bits)
		{
			return CheckKeyPulse(bits);
		}

		// Keys already down count as used: they no longer pulse or repeat this frame.
		public void DecideKeyState()
		{
			usedKeys_ = keys_;
		}

		public void ClearKeyBuffer()
		{
			keys_ = 0;
			usedKeys_ = 0;
		}

		public void SetLinearFilterEnable(bool enable)
		{
		}

		public SurfaceManagerBase GetSurfaceManager()
		{
			return SurfaceManagerBase.GetCurrent();
		}

		public static void Vibrator(long ms)
		{
		}

		// Opens nothing.
		public static void OpenBrowser(string url)
		{
		}
	}
}
