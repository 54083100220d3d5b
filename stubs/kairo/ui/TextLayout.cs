// Stand-in for the maker's framework: kairo.unity.ui.TextLayout (wrapped text that types itself out; drawing records the shown lines), written from its callers.
using System.Collections.Generic;
using System.Text;

namespace kairo.unity.ui
{
	public class TextLayout
	{
		private float width_ = 240f;
		private float height_ = 240f;
		private int speed_;
		private int color_;
		private int lineSpace_;
		private int fontSize_ = Font.DEFAULT_SIZE;
		private string text_ = string.Empty;
		private List<string> lines_ = new List<string>();
		private int total_;
		private int shown_;
		private int shownMilli_;

		public TextLayout()
		{
		}

		public TextLayout(bool a, bool b)
		{
		}

		public void SetSize(float w, float h)
		{
			width_ = w;
			height_ = h;
			Layout();
		}

		// Characters per 1000 frames (3000: three a frame); 0 shows the text at once.
		public void SetSpeed(int speed)
		{
			speed_ = speed;
		}

		public void SetColor(int color)
		{
			color_ = color;
		}

		public void SetLineSpace(int lineSpace)
		{
			lineSpace_ = lineSpace;
		}

		public void SetFontSize(int size)
		{
			fontSize_ = size;
			Layout();
		}

		// Sets the text and restarts the typing.
		public void SetText(string text)
		{
			text_ = text ?? string.Empty;
			Layout();
			shownMilli_ = 0;
			shown_ = speed_ <= 0 ? total_ : 0;
		}

		public string GetText()
		{
			return text_;
		}

		public void Frame()
		{
			if (shown_ >= total_)
			{
				return;
			}
			if (speed_ <= 0)
			{
				shown_ = total_;
				return;
			}
			shownMilli_ += speed_;
			shown_ = System.Math.Min(total_, shownMilli_ / 1000);
		}

		public bool IsEnd()
		{
			return shown_ >= total_;
		}

		// Shows all of the text.
		public void Flush()
		{
			Layout();
			shown_ = total_;
		}

		public int GetHeight()
		{
			return LinesHeight(lines_.Count, fontSize_, lineSpace_);
		}

		public void Draw(Graphics g, int x, int y)
		{
			int left = shown_;
			int saved = g.GetColor();
			g.SetColor(color_);
			for (int i = 0; i < lines_.Count && left > 0; i++)
			{
				string line = lines_[i];
				if (line.Length > left)
				{
					line = line.Substring(0, left);
				}
				left -= lines_[i].Length;
				g.RecordText(line, x, y + i * (fontSize_ + lineSpace_), fontSize_);
			}
			g.SetColor(saved);
		}

		// Draws text wrapped in a box at once; anchor 2 centres each line in the box.
		public static void Draw(Graphics g, string text, float x, float y, float w, float h, int color, int lineSpace, int anchor)
		{
			int size = g.GetFont().GetSize();
			List<string> lines = Wrap(text, w, size);
			int saved = g.GetColor();
			g.SetColor(color);
			for (int i = 0; i < lines.Count; i++)
			{
				float top = i * (size + lineSpace);
				if (i > 0 && top >= h)
				{
					break;
				}
				float lx = x;
				if ((anchor & Graphics.HCENTER) != 0)
				{
					lx = x + (w - Font.StringWidthF(lines[i], size)) / 2;
				}
				else if ((anchor & Graphics.RIGHT) != 0)
				{
					lx = x + w - Font.StringWidthF(lines[i], size);
				}
				g.RecordText(lines[i], lx, y + top, size);
			}
			g.SetColor(saved);
		}

		private void Layout()
		{
			lines_ = Wrap(text_, width_, fontSize_);
			total_ = 0;
			foreach (string line in lines_)
			{
				total_ += line.Length;
			}
			if (shown_ > total_)
			{
				shown_ = total_;
			}
		}

		private static int LinesHeight(int lines, int size, int lineSpace)
		{
			if (lines <= 0)
			{
				return 0;
			}
			return lines * size + (lines - 1) * lineSpace;
		}

		// Breaks at new lines and wherever the next character would pass the width.
		private static List<string> Wrap(string text, float width, int size)
		{
			List<string> lines = new List<string>();
			if (text == null || text.Length == 0)
			{
				return lines;
			}
			string[] paragraphs = text.Replace("\r\n", "\n").Split('\n');
			foreach (string paragraph in paragraphs)
			{
				StringBuilder line = new StringBuilder();
				float lineWidth = 0f;
				foreach (char c in paragraph)
				{
					float cw = Font.CharWidthF(c, size);
					if (line.Length > 0 && lineWidth + cw > width)
					{
						lines.Add(line.ToString());
						line.Clear();
						lineWidth = 0f;
					}
					line.Append(c);
					lineWidth += cw;
				}
				lines.Add(line.ToString());
			}
			return lines;
		}
	}
}
