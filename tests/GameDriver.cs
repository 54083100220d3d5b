using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using kairo.unity.form;
using kairo.unity.ui;
using main;
using surface;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
	// Drives the game as the host does: keys, taps and frames; reads the text of the last frame.
	public class GameDriver
	{
		public GameMain game_;

		// A new run: an empty save folder, the forms cleared, the game started at its title.
		public static GameDriver Start()
		{
			string dir = Path.Combine(Path.GetTempPath(), "program-tests-" + Environment.ProcessId);
			if (Directory.Exists(dir))
			{
				Directory.Delete(dir, true);
			}
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("PROGRAM_SAVE_DIR", dir);
			return Restart();
		}

		// The game started again over the same save folder, as after closing it.
		public static GameDriver Restart()
		{
			FormManagerBase man = FormManagerBase.GetCurrent();
			if (man != null)
			{
				man.RemoveAllForms();
			}
			AppData.GetInstance().ResetScriptQueue();
			GameDriver d = new GameDriver();
			d.game_ = new GameMain();
			d.Wait(1);
			return d;
		}

		public AppData Data
		{
			get { return AppData.GetInstance(); }
		}

		public FormBase Top
		{
			get { return FormManagerBase.GetCurrent().GetTopForm(); }
		}

		// The type of the SubForm on top, -1 for another form.
		public int Type
		{
			get { return Top is form.SubForm ? ((form.SubForm)Top).type_ : -1; }
		}

		// Taps the last drawn text that reads s (the topmost screen draws last).
		public void TapText(string s)
		{
			Graphics.TextRecord hit = null;
			foreach (Graphics.TextRecord t in Canvas.GetInstance().GetGraphics().GetTexts())
			{
				if (t.text_ == s)
				{
					hit = t;
				}
			}
			Assert.True(hit != null, s + " is not on the screen:\n" + Screen());
			Tap(hit.x_ + 2, hit.y_ + 2);
		}

		public void Wait(int n)
		{
			for (int i = 0; i < n; i++)
			{
				Assert.True(game_.Frame(), "the game ended");
			}
		}

		public void Key(string name, int frames = 1)
		{
			Canvas.GetInstance().PressKey(UnityEngine.Host.KeyBits(name));
			Wait(frames);
		}

		public void Tap(int x, int y)
		{
			Assert.NotNull(GameView.GetInstance().Tap(x, y));
			Wait(1);
		}

		public string Screen()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Graphics.TextRecord t in Canvas.GetInstance().GetGraphics().GetTexts())
			{
				sb.Append(t.text_).Append('\n');
			}
			return sb.ToString();
		}

		// From the title: a new game in the first slot, its opening talk read through, the room on top.
		public void NewGame()
		{
			Key("SELECT");
			Key("DOWN");
			Key("SELECT");
			Key("LEFT");
			Key("SELECT");
			ToRoom();
			Wait(2);
			ToRoom();
		}

		// Reads the talks that are up, to the screen below them.
		public void ReadTalks()
		{
			for (int i = 0; i < 60 && Top is form.SubForm && ((form.SubForm)Top).type_ == 0; i++)
			{
				Key("SELECT");
			}
		}

		// Reads talks and closes what is open until the room is on top.
		public void ToRoom()
		{
			for (int i = 0; i < 100 && !(Top is form.RoomForm); i++)
			{
				int type = Top is form.SubForm ? ((form.SubForm)Top).type_ : -1;
				Key(type == 0 || type == 1 || type == 8 || type == 11 || type == 14 || type == 53 || type == 66 || type == 75 || type == -1 ? "SELECT" : "SOFT2");
			}
			Assert.IsType<form.RoomForm>(Top);
		}

		// The text of the last frame as one line, so that wrapped lines read whole.
		public string Flat()
		{
			return Screen().Replace("\n", "");
		}

		// Lets the room's weeks run, reading talks and closing notices, until a screen of the type is on top.
		public void RunUntil(int type)
		{
			for (int i = 0; i < 600 && Type != type; i++)
			{
				int t = Type;
				if (Top is form.RoomForm)
				{
					Wait(5);
				}
				else
				{
					Key(t == 0 || t == 1 || t == 8 || t == 53 || t == 75 ? "SELECT" : "SOFT2", 3);
				}
			}
			Assert.Equal(type, Type);
		}

		// Presses keys until the screen shows the text, or fails.
		public void KeyUntil(string name, string text, int tries = 60)
		{
			for (int i = 0; i < tries && !Screen().Contains(text); i++)
			{
				Key(name);
			}
			Assert.Contains(text, Screen());
		}
	}
}
