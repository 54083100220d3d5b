/*
 * Singleton form manager that paces the main loop. Updated waits until the target frame time since
 * the previous frame has passed, counts frames to refresh the FPS figure once per second, and
 * steps a two-stage vibration request. PreUpdate sets wait_ = 5 on a type-0 SubForm that stays on
 * top while its character changes. PreDraw runs the AppData script before each draw.
 */
using System;
using java.lang;
using kairo.common.cfg;
using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.util;
using main;

namespace form
{
	public class FormManager : FormManagerBase
	{
		private static FormManager instance_ = null;
		private long oldTime_;
		private long fpsTime_;
		private bool fpsUnlimited_;
		private int tagFps_;
		private int fps_;
		private int frameCount_;
		private int vibeTime_;
		private int vibeFlag_;
		private int lastTopFormId_;
		private int lastTopFormType_;
		private int lastTopFormChara_;
		public int loopCounter_;

		internal FormManager()
		{
			this.oldTime_ = JSystem.CurrentTimeMillis();
			this.SetTargetFps(20);
			this.fps_ = 1;
			this.lastTopFormId_ = -1;
			this.lastTopFormType_ = -1;
		}

		public static FormManager GetInstance()
		{
			if (FormManager.instance_ == null)
			{
				FormManager.instance_ = new FormManager();
			}
			return FormManager.instance_;
		}

		public override void Resume()
		{
			base.Resume();
		}

		protected override void PreUpdate()
		{
			base.PreUpdate();
			FormBase topForm = base.GetTopForm();
			if (topForm.GetId() == 5)
			{
				SubForm subForm = (SubForm)topForm;
				// wait_ is set only if the previous call also saw this form id on top, the type
				// was 0 both times, and humanCharaIndex_ changed.
				if (topForm.GetId() == this.lastTopFormId_ && subForm.type_ == 0 && subForm.type_ == this.lastTopFormType_ && subForm.humanCharaIndex_ != this.lastTopFormChara_)
				{
					subForm.wait_ = 5;
				}
				this.lastTopFormType_ = subForm.type_;
				this.lastTopFormChara_ = subForm.humanCharaIndex_;
			}
			this.lastTopFormId_ = topForm.GetId();
		}

		protected override void Updated()
		{
			AppData instance = AppData.GetInstance();
			int num = this.tagFps_;
			// When Config.DEBUG_SLOW is set and KEY_STAR is held, the divisor becomes 1, so one
			// frame lasts 1000 ms.
			if (Config.DEBUG_SLOW && Canvas.GetInstance().CheckKeyState(Canvas.KEY_STAR))
			{
				num = 1;
			}
			int frameMs = 1000 / num;
			if (!this.fpsUnlimited_)
			{
				try
				{
					Canvas instance2 = Canvas.GetInstance();
					kairo.unity.surface.SurfaceManagerBase surfaceManager = instance2.GetSurfaceManager();
					// Exits at once if the clock went backwards or the frame time has passed. Any
					// exception during the wait is swallowed.
					while (0L <= JSystem.CurrentTimeMillis() - this.oldTime_ && JSystem.CurrentTimeMillis() - this.oldTime_ < frameMs)
					{
						JThread.Sleep(0L);
						surfaceManager.CheckScreenRotation();
					}
				}
				catch (System.Exception)
				{
				}
			}
			long elapsed = JSystem.CurrentTimeMillis() - this.oldTime_;
			this.oldTime_ = JSystem.CurrentTimeMillis();
			// A negative gap is replaced by one frame length, so the vibration countdown never
			// grows.
			if (elapsed < 0L)
			{
				elapsed = frameMs;
			}
			if (JSystem.CurrentTimeMillis() - this.fpsTime_ >= 1000L)
			{
				this.fps_ = this.frameCount_;
				if (this.fps_ <= 0)
				{
					this.fps_ = 1;
				}
				this.frameCount_ = 0;
				this.fpsTime_ = JSystem.CurrentTimeMillis();
			}
			else
			{
				this.frameCount_++;
			}
			// Flag 1 starts a 50 ms vibration once and moves to 2. In state 2, vibeTime_ from
			// StartVibrator counts down by the elapsed ms until it reaches 0.
			int num4 = this.vibeFlag_;
			if (num4 != 1)
			{
				if (num4 == 2)
				{
					this.vibeTime_ -= (int)elapsed;
					if (this.vibeTime_ <= 0)
					{
						this.vibeFlag_ = 0;
						this.vibeTime_ = 0;
					}
				}
			}
			else
			{
				Canvas.Vibrator(50L);
				this.vibeFlag_ = 2;
			}
			this.loopCounter_ = (this.loopCounter_ + 1) % int.MaxValue;
			base.Updated();
		}

		protected override void PreDraw()
		{
			AppData.GetInstance().UpdateScript();
			base.PreDraw();
		}

		protected override void Drawn()
		{
			base.Drawn();
		}

		public int GetFps()
		{
			return this.fps_;
		}

		public void StartVibrator(int ms)
		{
			this.vibeFlag_ = 1;
			this.vibeTime_ = ms;
		}

		public void StopVibrator()
		{
			this.vibeFlag_ = 0;
		}

		public void SetTargetFps(int fps)
		{
			// Stores fps + 1, so 20 gives a divisor of 21 (1000/21 = 47 ms per frame);
			// GetTargetFps subtracts the 1 again.
			this.tagFps_ = fps + 1;
		}

		public int GetTargetFps()
		{
			return this.tagFps_ - 1;
		}

		protected override bool DoTerminationDialog()
		{
			Debug.LogWarning("DoTerminationDialog");
			if (GameDefines.B_NeedCallSDKQuit)
			{
				TalkingDataGA.DoSDKCallQuit();
				return false;
			}
			return base.DoTerminationDialog();
		}
	}
}
