// Stand-in for Unity's part: the console host that starts the game and runs frames on commands read from standard input.
using System;
using System.Collections.Generic;
using kairo.unity.form;
using kairo.unity.surface;
using kairo.unity.ui;

namespace UnityEngine
{
	public class Host
	{
		private main.GameMain game_;
		private bool ended_;

		public static void Main(string[] args)
		{
			Console.OutputEncoding = System.Text.Encoding.UTF8;
			Host host = new Host();
			host.Start();
			host.Run(Console.In);
		}

		public void Start()
		{
			global::surface.GameView.GetInstance();
			game_ = new main.GameMain();
			RunFrame();
		}

		public void Run(System.IO.TextReader input)
		{
			string line;
			while (!ended_ && (line = input.ReadLine()) != null)
			{
				if (!Command(line))
				{
					break;
				}
			}
		}

		// Runs one command; false on quit.
		public bool Command(string line)
		{
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return true;
			}
			switch (words[0])
			{
				case "key":
				{
					int bits = words.Length == 2 ? KeyBits(words[1]) : 0;
					if (bits == 0)
					{
						Console.WriteLine("error: key NAME (UP DOWN LEFT RIGHT SELECT SOFT1 SOFT2 0-9 STAR POUND)");
						return true;
					}
					Canvas.GetInstance().PressKey(bits);
					RunFrame();
					return true;
				}
				case "tap":
				{
					int x;
					int y;
					if (words.Length != 3 || !int.TryParse(words[1], out x) || !int.TryParse(words[2], out y))
					{
						Console.WriteLine("error: tap X Y");
						return true;
					}
					global::surface.GameView.GetInstance().Tap(x, y);
					RunFrame();
					return true;
				}
				case "wait":
				{
					int n = 1;
					if (words.Length > 2 || (words.Length == 2 && !int.TryParse(words[1], out n)) || n < 0)
					{
						Console.WriteLine("error: wait N");
						return true;
					}
					for (int i = 0; i < n && !ended_; i++)
					{
						RunFrame();
					}
					return true;
				}
				case "screen":
					PrintScreen();
					return true;
				case "quit":
					return false;
				default:
					Console.WriteLine("error: unknown command: " + words[0]);
					return true;
			}
		}

		public static int KeyBits(string name)
		{
			switch (name.ToUpperInvariant())
			{
				case "UP": return Canvas.KEY_UP;
				case "DOWN": return Canvas.KEY_DOWN;
				case "LEFT": return Canvas.KEY_LEFT;
				case "RIGHT": return Canvas.KEY_RIGHT;
				case "SELECT": return Canvas.KEY_SELECT;
				case "SOFT1": return Canvas.KEY_SOFT1;
				case "SOFT2": return Canvas.KEY_SOFT2;
				case "STAR": return Canvas.KEY_STAR;
				case "POUND": return Canvas.KEY_POUND;
			}
			if (name.Length == 1 && name[0] >= '0' && name[0] <= '9')
			{
				return Canvas.KEY_NUM0 << (name[0] - '0');
			}
			return 0;
		}

		public void RunFrame()
		{
			if (ended_)
			{
				return;
			}
			try
			{
				if (!game_.Frame())
				{
					ended_ = true;
					Console.WriteLine("game ended");
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
				Console.Error.WriteLine(e);
			}
		}

		// The last frame: top form, text with positions, soft labels, touch areas.
		public void PrintScreen()
		{
			FormManagerBase man = FormManagerBase.GetCurrent();
			FormBase top = man != null ? man.GetTopForm() : null;
			if (top != null)
			{
				Console.WriteLine("form " + top.GetId() + " " + top);
			}
			foreach (Graphics.TextRecord t in Canvas.GetInstance().GetGraphics().GetTexts())
			{
				Console.WriteLine("text " + t);
			}
			if (top != null)
			{
				Console.WriteLine("soft " + (top.GetSoftLabel(0) ?? "-") + " | " + (top.GetSoftLabel(1) ?? "-"));
			}
			List<SurfaceManagerBase.TouchArea> areas = global::surface.GameView.GetInstance().GetTouchAreas();
			for (int i = 0; i < areas.Count; i++)
			{
				Console.WriteLine("touch " + areas[i]);
			}
		}
	}
}
