// Stand-in for the maker's framework: kairo.unity.surface.TouchOption (what a touch area does besides giving its value: flags, extra words, scroll bar, drag slider), written from its callers.
using System.Collections.Generic;

namespace kairo.unity.surface
{
	public class TouchOption
	{
		// A tap on the area also presses SELECT.
		public const int FLAG_SELECT = 16;

		public int flags_;
		public List<int> extendValues_ = new List<int>();
		// scroll bar (Create(num, showMax, selectValueType))
		public bool scroll_;
		public int num_;
		public int showMax_;
		public int selectValueType_;
		// slider (Drag): absolute left and width (the height plays no part), and steps
		public bool drag_;
		public int dragX_;
		public int dragW_;
		public int dragSteps_;

		public static TouchOption Create()
		{
			return new TouchOption();
		}

		public static TouchOption Create(int flags)
		{
			TouchOption opt = new TouchOption();
			opt.flags_ = flags;
			return opt;
		}

		public static TouchOption Create(int num, int showMax, int selectValueType)
		{
			TouchOption opt = new TouchOption();
			opt.scroll_ = true;
			opt.num_ = num;
			opt.showMax_ = showMax;
			opt.selectValueType_ = selectValueType;
			return opt;
		}

		public static TouchOption Drag(int x, int y, int w, int h, int steps, int unused)
		{
			TouchOption opt = new TouchOption();
			opt.drag_ = true;
			opt.dragX_ = x;
			opt.dragW_ = w;
			opt.dragSteps_ = steps;
			return opt;
		}

		public TouchOption ExtendValues(int value)
		{
			extendValues_.Add(value);
			return this;
		}

		public TouchOption Flag(int flag)
		{
			flags_ |= flag;
			return this;
		}
	}
}
