// Stand-in for the maker's framework: kairo.unity.form.FormBase (a screen on the form stack: life cycle, soft labels, touch values), written from its callers.
using kairo.unity.ui;

namespace kairo.unity.form
{
	public class FormBase
	{
		// Touch word kind of a user row (high 16 bits; the low 16 bits carry the row).
		public const int TOUCH_MASK_USER = 0x20000;

		public Canvas canvas_;
		public FormManagerBase formMan_;
		public FormApplication app_;
		// −1 until the form decides (parents take −1 as cancelled).
		public int result_ = -1;
		// Not drawn until it is active (SubForm hides this with its own field).
		public bool untilActiveHide_;

		private int id_;
		private string[] softLabels_ = new string[4];

		public FormBase(int id)
		{
			id_ = id;
			canvas_ = Canvas.GetInstance();
			formMan_ = FormManagerBase.GetCurrent();
			app_ = FormApplication.GetInstance();
		}

		public int GetId()
		{
			return id_;
		}

		public virtual bool Init()
		{
			return true;
		}

		public virtual bool Update()
		{
			return true;
		}

		public virtual void Draw(Graphics g)
		{
		}

		public virtual bool Finish()
		{
			return true;
		}

		public virtual bool Resume()
		{
			return true;
		}

		// A main window hides the forms below it.
		public virtual bool CheckMainWindow()
		{
			return false;
		}

		public virtual int GetTouchValue(int type, int index)
		{
			return 0;
		}

		public virtual void SetTouchValue(int type, int value)
		{
		}

		// Puts f on top of the stack, then initialises it.
		public bool Push(FormBase f)
		{
			FormManagerBase man = formMan_ ?? FormManagerBase.GetCurrent();
			man.Push(f);
			f.Init();
			return true;
		}

		// Removes this form wherever it is in the stack and finishes it; a new top resumes.
		public bool Pop()
		{
			FormManagerBase man = formMan_ ?? FormManagerBase.GetCurrent();
			return man.Remove(this);
		}

		public void SetSoftLabel(string left, string right, string third, string fourth)
		{
			softLabels_[0] = left;
			softLabels_[1] = right;
			softLabels_[2] = third;
			softLabels_[3] = fourth;
		}

		// 0 left, 1 right.
		public string GetSoftLabel(int i)
		{
			return softLabels_[i];
		}

		// A touch word: kind in the high 16 bits, value (signed) in the low 16 bits.
		public int Tv(int kind, int value)
		{
			return (kind & unchecked((int)0xffff0000)) | (value & 0xffff);
		}
	}

	// The application the forms run in (the device side): only its orientation is asked.
	public class FormApplication
	{
		public const int ORIENTATION_PORTRAIT = 0;

		private static FormApplication instance_ = null;

		public static FormApplication GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new FormApplication();
			}
			return instance_;
		}

		public int GetOrientation()
		{
			return ORIENTATION_PORTRAIT;
		}
	}
}
