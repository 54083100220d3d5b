// Stand-in for the maker's framework: kairo.unity.ui.Graphics (the renderer keeps its state and records the text a frame draws; shapes and images change nothing), written from its callers.
using System.Collections.Generic;
using System.Text;

namespace kairo.unity.ui
{
	public class Graphics
	{
		public const int HCENTER = 2;
		public const int RIGHT = 4;

		// One piece of text drawn in the frame, at screen position (left, top).
		public class TextRecord
		{
			public string text_;
			public int x_;
			public int y_;

			public TextRecord(string text, int x, int y)
			{
				text_ = text;
				x_ = x;
				y_ = y;
			}

			public override string ToString()
			{
				return x_ + " " + y_ + " " + text_;
			}
		}

		private class RenderMode
		{
			public int op_;
			public int src_;

			public RenderMode(int op, int src)
			{
				op_ = op;
				src_ = src;
			}
		}

		// The text drawn since the frame began, in drawing order.
		private List<TextRecord> texts_ = new List<TextRecord>();

		private int color_;
		private Font font_ = new Font();
		private int originX_;
		private int originY_;
		private float[] clip_;
		private List<float[]> clipStack_ = new List<float[]>();
		private List<Matrix> matrixStack_ = new List<Matrix>();
		private List<RenderMode> renderModes_ = new List<RenderMode>();

		// Framework: a new frame forgets the text and resets the state.
		public void BeginFrame()
		{
			texts_.Clear();
			color_ = 0;
			font_.SetSize(Font.DEFAULT_SIZE);
			originX_ = 0;
			originY_ = 0;
			clip_ = null;
			clipStack_.Clear();
			matrixStack_.Clear();
			renderModes_.Clear();
		}

		public List<TextRecord> GetTexts()
		{
			return texts_;
		}

		// colour

		public static int GetColorOfRGB(int r, int g, int b)
		{
			return unchecked((int)0xff000000) | ((r & 0xff) << 16) | ((g & 0xff) << 8) | (b & 0xff);
		}

		public void SetColor(int color)
		{
			color_ = color;
		}

		public void SetColor(int r, int g, int b)
		{
			color_ = GetColorOfRGB(r, g, b);
		}

		public int GetColor()
		{
			return color_;
		}

		// font

		public Font GetFont()
		{
			return font_;
		}

		public Font GetFont(object unused)
		{
			return font_;
		}

		public void SetFont(Font font)
		{
			if (font != null)
			{
				font_ = font;
			}
		}

		// text

		public void DrawString(string text, float x, float y)
		{
			DrawString(text, x, y, 0);
		}

		public void DrawString(string text, float x, float y, int anchor)
		{
			if (text == null)
			{
				return;
			}
			float left = x;
			if ((anchor & HCENTER) != 0)
			{
				left = x - font_.StringWidthF(text) / 2;
			}
			else if ((anchor & RIGHT) != 0)
			{
				left = x - font_.StringWidthF(text);
			}
			RecordText(text, left, y, font_.GetSize());
		}

		public void DrawString(long value, float x, float y, int anchor)
		{
			DrawString(value.ToString(), x, y, anchor);
		}

		// Text with inline colour tags <co=30,30,30>…</co> or <co=1e1e1e>…</co>.
		public void DrawString2(string text, float x, float y, int anchor)
		{
			DrawString(StripTags(text), x, y, anchor);
		}

		public void DrawStringBold(string text, float x, float y, int outlineColor, int anchor)
		{
			DrawString(text, x, y, anchor);
		}

		public static string StripTags(string text)
		{
			if (text == null)
			{
				return null;
			}
			StringBuilder sb = new StringBuilder();
			int i = 0;
			while (i < text.Length)
			{
				if (string.CompareOrdinal(text, i, "<co=", 0, 4) == 0 || string.CompareOrdinal(text, i, "</co>", 0, 5) == 0)
				{
					int end = text.IndexOf('>', i);
					if (end >= 0)
					{
						i = end + 1;
						continue;
					}
				}
				sb.Append(text[i]);
				i++;
			}
			return sb.ToString();
		}

		// Framework: records text whose top left is (x, y) in the current coordinates,
		// unless it lies wholly outside the clip.
		public void RecordText(string text, float x, float y, int size)
		{
			if (text == null || text.Length == 0)
			{
				return;
			}
			float ax = x + originX_;
			float ay = y + originY_;
			for (int i = matrixStack_.Count - 1; i >= 0; i--)
			{
				matrixStack_[i].Transform(ref ax, ref ay);
			}
			if (clip_ != null)
			{
				float w = Font.StringWidthF(text, size);
				if (ax + w <= clip_[0] || ax >= clip_[0] + clip_[2] || ay + size <= clip_[1] || ay >= clip_[1] + clip_[3])
				{
					return;
				}
			}
			texts_.Add(new TextRecord(text, (int)System.Math.Round(ax), (int)System.Math.Round(ay)));
		}

		// shapes and images: nothing to record

		public void DrawLine(float x1, float y1, float x2, float y2, float width)
		{
		}

		public void DrawRect(float x, float y, float w, float h)
		{
		}

		public void FillRect(float x, float y, float w, float h)
		{
		}

		public void DrawArc(float x, float y, float w, float h, float start, float arc, float width)
		{
		}

		public void FillArc(float x, float y, float w, float h, float start, float arc)
		{
		}

		public void DrawImage(Image img, float dx, float dy, int sx, int sy, int w, int h)
		{
		}

		// origin

		public void SetOrigin(int x, int y)
		{
			originX_ = x;
			originY_ = y;
		}

		public int GetOriginX()
		{
			return originX_;
		}

		public int GetOriginY()
		{
			return originY_;
		}

		// clip (coordinates relative to the origin)

		public void SetClip(float x, float y, float w, float h)
		{
			clip_ = new float[] { x + originX_, y + originY_, w, h };
		}

		public void ClearClip()
		{
			clip_ = null;
		}

		public void ClipRect(float x, float y, float w, float h, bool intersect)
		{
			clipStack_.Add(clip_);
			float[] rect = new float[] { x + originX_, y + originY_, w, h };
			if (intersect && clip_ != null)
			{
				float l = System.Math.Max(rect[0], clip_[0]);
				float t = System.Math.Max(rect[1], clip_[1]);
				float r = System.Math.Min(rect[0] + rect[2], clip_[0] + clip_[2]);
				float b = System.Math.Min(rect[1] + rect[3], clip_[1] + clip_[3]);
				rect = new float[] { l, t, System.Math.Max(0, r - l), System.Math.Max(0, b - t) };
			}
			clip_ = rect;
		}

		public void PopClip()
		{
			if (clipStack_.Count > 0)
			{
				clip_ = clipStack_[clipStack_.Count - 1];
				clipStack_.RemoveAt(clipStack_.Count - 1);
			}
			else
			{
				clip_ = null;
			}
		}

		// matrix

		public void PushMatrix(Matrix m)
		{
			matrixStack_.Add(m ?? new Matrix());
		}

		public void PopMatrix()
		{
			if (matrixStack_.Count > 0)
			{
				matrixStack_.RemoveAt(matrixStack_.Count - 1);
			}
		}

		// Turns (x, y) into the local coordinates of the pushed matrices.
		public void BeginLocalCoordination(ref int x, ref int y)
		{
			float fx = x;
			float fy = y;
			for (int i = 0; i < matrixStack_.Count; i++)
			{
				matrixStack_[i].InverseTransform(ref fx, ref fy);
			}
			x = (int)fx;
			y = (int)fy;
		}

		public void EndLocalCoordination()
		{
		}

		// render mode

		// Only the operator and the source ratio are asked: dst is not kept.
		public void PushRenderMode(int op, int src, int dst)
		{
			renderModes_.Add(new RenderMode(op, src));
		}

		public void PopRenderMode()
		{
			if (renderModes_.Count > 0)
			{
				renderModes_.RemoveAt(renderModes_.Count - 1);
			}
		}

		public int GetRenderModeOperator()
		{
			return renderModes_.Count > 0 ? renderModes_[renderModes_.Count - 1].op_ : 0;
		}

		public int GetRenderModeSrcRatio()
		{
			return renderModes_.Count > 0 ? renderModes_[renderModes_.Count - 1].src_ : 255;
		}

		// flip (0 none, 1 horizontal, 2 vertical, 3 both): images change nothing, so it is not kept

		public void SetFlipMode(int mode)
		{
		}
	}
}
