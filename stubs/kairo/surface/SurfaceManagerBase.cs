// Stand-in for the maker's framework: kairo.unity.surface.SurfaceManagerBase (the touch areas of the frame and the tap that the next frame hands to the top form; no screen rotation), written from its callers.
using System.Collections.Generic;
using System.Text;
using kairo.unity.form;
using kairo.unity.ui;

namespace kairo.unity.surface
{
	public class SurfaceManagerBase
	{
		// Area types whose tap also presses SELECT: the whole screen (4) and menu rows (8, 9).
		public const int TYPE_KEY = 1;
		public const int TYPE_SCREEN = 4;
		public const int TYPE_MENU = 8;
		public const int TYPE_SUBMENU = 9;
		public const int TYPE_SCROLL = 12;
		public const int TYPE_SLIDER = 19;

		private const int KIND_MASK = unchecked((int)0xffff0000);
		private const int KIND_KEY = 0x10000;
		private const int KIND_SCROLL = 0x40000;

		// A touch area in screen coordinates.
		public class TouchArea
		{
			public int type_;
			public int x_;
			public int y_;
			public int w_;
			public int h_;
			public int value_;
			public TouchOption option_;

			public bool Contains(int x, int y)
			{
				return x >= x_ && x < x_ + w_ && y >= y_ && y < y_ + h_;
			}

			public override string ToString()
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(type_).Append(' ').Append(x_).Append(' ').Append(y_).Append(' ').Append(w_).Append(' ').Append(h_);
				sb.Append(" 0x").Append(value_.ToString("x"));
				if (option_ != null)
				{
					foreach (int v in option_.extendValues_)
					{
						sb.Append(" +0x").Append(v.ToString("x"));
					}
					if ((option_.flags_ & TouchOption.FLAG_SELECT) != 0)
					{
						sb.Append(" select");
					}
					if (option_.scroll_)
					{
						sb.Append(" scroll ").Append(option_.num_).Append('/').Append(option_.showMax_);
					}
					if (option_.drag_)
					{
						sb.Append(" slider ").Append(option_.dragSteps_);
					}
				}
				return sb.ToString();
			}
		}

		private static SurfaceManagerBase current_ = null;

		private List<TouchArea> areas_ = new List<TouchArea>();
		private TouchArea pendingArea_;
		private int pendingX_;
		private int pendingY_;

		public SurfaceManagerBase()
		{
			current_ = this;
		}

		public static SurfaceManagerBase GetCurrent()
		{
			if (current_ == null)
			{
				new SurfaceManagerBase();
			}
			return current_;
		}

		public void CheckScreenRotation()
		{
		}

		public void AddTouchArea(int type, int x, int y, int w, int h, int value, TouchOption option)
		{
			TouchArea a = new TouchArea();
			a.type_ = type;
			a.x_ = x;
			a.y_ = y;
			a.w_ = w;
			a.h_ = h;
			a.value_ = value;
			a.option_ = option;
			areas_.Add(a);
		}

		public List<TouchArea> GetTouchAreas()
		{
			return areas_;
		}

		public void ClearTouchAreas()
		{
			areas_.Clear();
		}

		// The topmost (last added) area holding the point, or null.
		public TouchArea FindTouchArea(int x, int y)
		{
			for (int i = areas_.Count - 1; i >= 0; i--)
			{
				if (areas_[i].Contains(x, y))
				{
					return areas_[i];
				}
			}
			return null;
		}

		// Host: a tap at (x, y) on the areas of the last frame; the next frame applies it.
		// Returns the area hit, or null.
		public TouchArea Tap(int x, int y)
		{
			TouchArea a = FindTouchArea(x, y);
			pendingArea_ = a;
			pendingX_ = x;
			pendingY_ = y;
			return a;
		}

		// Framework: at the start of a frame, hands the pending tap to the top form
		// (touch values) and to the canvas (keys).
		public void ApplyPendingTouch(FormBase form, Canvas canvas)
		{
			TouchArea a = pendingArea_;
			pendingArea_ = null;
			if (a == null || form == null)
			{
				return;
			}
			TouchOption opt = a.option_;
			bool select = a.type_ == TYPE_SCREEN || a.type_ == TYPE_MENU || a.type_ == TYPE_SUBMENU;
			if (opt != null && (opt.flags_ & TouchOption.FLAG_SELECT) != 0)
			{
				select = true;
			}
			if (a.type_ == TYPE_KEY && (a.value_ & KIND_MASK) == 0)
			{
				// a bare key code
				PressCode(canvas, a.value_);
			}
			else if (a.type_ == TYPE_SCROLL && opt != null && opt.scroll_)
			{
				ApplyScroll(form, a, opt);
			}
			else if (a.type_ == TYPE_SLIDER && opt != null && opt.drag_)
			{
				int steps = opt.dragSteps_ < 1 ? 1 : opt.dragSteps_;
				int w = opt.dragW_ > 0 ? opt.dragW_ : a.w_;
				int left = opt.dragW_ > 0 ? opt.dragX_ : a.x_;
				int v = w > 0 ? (pendingX_ - left) * steps / w : 0;
				v = System.Math.Clamp(v, 0, steps - 1);
				form.SetTouchValue((a.value_ & KIND_MASK) | v, v);
			}
			else
			{
				ApplyWord(form, canvas, a.value_);
			}
			if (opt != null)
			{
				foreach (int word in opt.extendValues_)
				{
					ApplyWord(form, canvas, word);
				}
			}
			if (select)
			{
				canvas.PressKeyNow(Canvas.KEY_SELECT);
			}
		}

		private void ApplyWord(FormBase form, Canvas canvas, int word)
		{
			int kind = word & KIND_MASK;
			if (kind == 0)
			{
				return;
			}
			if (kind == KIND_KEY)
			{
				PressCode(canvas, word & 0xffff);
				return;
			}
			form.SetTouchValue(word, (short)(word & 0xffff));
		}

		private static void PressCode(Canvas canvas, int code)
		{
			if (code >= 0 && code < 32)
			{
				canvas.PressKeyNow(1 << code);
			}
		}

		// A scroll bar: the tapped height picks the first row shown; the selection is kept in view.
		private void ApplyScroll(FormBase form, TouchArea a, TouchOption opt)
		{
			int max = System.Math.Max(0, opt.num_ - opt.showMax_);
			int v = a.h_ > 0 ? (pendingY_ - a.y_) * (max + 1) / a.h_ : 0;
			v = System.Math.Clamp(v, 0, max);
			int scrollKind = (a.value_ & KIND_MASK) != 0 ? (a.value_ & KIND_MASK) : KIND_SCROLL;
			form.SetTouchValue(scrollKind | v, v);
			int selKind = opt.selectValueType_ & KIND_MASK;
			if (selKind != 0 && opt.showMax_ > 0)
			{
				int sel = form.GetTouchValue(opt.selectValueType_, 0);
				int newSel = System.Math.Clamp(sel, v, v + opt.showMax_ - 1);
				if (newSel != sel)
				{
					form.SetTouchValue(opt.selectValueType_ & KIND_MASK | (newSel & 0xffff), newSel);
				}
			}
		}
	}
}
