// Stand-in for the maker's framework: kairo.unity.form.FormManagerBase (the form stack and the frame: input, update of the top form, drawing of all forms), written from its callers.
using System.Collections.Generic;
using kairo.unity.surface;
using kairo.unity.ui;

namespace kairo.unity.form
{
	public class FormManagerBase
	{
		private static FormManagerBase current_ = null;

		// Bottom first.
		private List<FormBase> forms_ = new List<FormBase>();
		private bool updating_;
		private bool drawing_;

		public FormManagerBase()
		{
			current_ = this;
		}

		public static FormManagerBase GetCurrent()
		{
			return current_;
		}

		// One frame: input, PreUpdate, the top form's Update, Updated, PreDraw, all forms drawn, Drawn.
		// False when no form is left (the game has ended).
		public bool Frame()
		{
			if (forms_.Count == 0)
			{
				return false;
			}
			Canvas canvas = Canvas.GetInstance();
			Graphics g = canvas.GetGraphics();
			SurfaceManagerBase surface = canvas.GetSurfaceManager();
			canvas.BeginFrame();
			surface.ApplyPendingTouch(GetTopForm(), canvas);
			surface.ClearTouchAreas();
			g.BeginFrame();

			updating_ = true;
			try
			{
				PreUpdate();
				FormBase top = GetTopForm();
				if (top == null)
				{
					return false;
				}
				top.Update();
				Updated();
			}
			finally
			{
				updating_ = false;
			}
			if (forms_.Count == 0)
			{
				return false;
			}
			PreDraw();
			DrawAllForms();
			Drawn();
			return forms_.Count > 0;
		}

		public virtual void Resume()
		{
		}

		protected virtual void PreUpdate()
		{
		}

		protected virtual void Updated()
		{
		}

		protected virtual void PreDraw()
		{
		}

		protected virtual void Drawn()
		{
		}

		protected virtual bool DoTerminationDialog()
		{
			return false;
		}

		public FormBase GetTopForm()
		{
			return forms_.Count > 0 ? forms_[forms_.Count - 1] : null;
		}

		// 0 = bottom.
		public FormBase GetForm(int i)
		{
			return (i >= 0 && i < forms_.Count) ? forms_[i] : null;
		}

		public int GetFormIndex(FormBase f)
		{
			return forms_.IndexOf(f);
		}

		public int GetFormCount()
		{
			return forms_.Count;
		}

		// Puts f on top (the caller initialises it: FormBase.Push does).
		public bool Push(FormBase f)
		{
			if (f == null)
			{
				return false;
			}
			f.formMan_ = this;
			forms_.Add(f);
			return true;
		}

		// Removes and finishes the top form.
		public bool Pop()
		{
			FormBase top = GetTopForm();
			if (top == null)
			{
				return false;
			}
			return Remove(top);
		}

		// Removes f wherever it is and finishes it; if it was the top, the form now on top resumes.
		public bool Remove(FormBase f)
		{
			int index = forms_.IndexOf(f);
			if (index < 0)
			{
				return false;
			}
			bool wasTop = index == forms_.Count - 1;
			FormBase below = index > 0 ? forms_[index - 1] : null;
			forms_.RemoveAt(index);
			f.Finish();
			if (wasTop && below != null && GetTopForm() == below)
			{
				below.Resume();
			}
			return true;
		}

		// Finishes every form, then shows f alone.
		public bool ChangeCurrentForm(FormBase f, bool effect)
		{
			FinishAll();
			Push(f);
			f.Init();
			return true;
		}

		// Finishes every form; an empty stack ends the game.
		public bool RemoveAllForms()
		{
			FinishAll();
			return true;
		}

		private void FinishAll()
		{
			// Finish may push forms (a delayed script): those are finished too.
			for (int round = 0; round < 100 && forms_.Count > 0; round++)
			{
				List<FormBase> old = new List<FormBase>(forms_);
				forms_.Clear();
				for (int i = old.Count - 1; i >= 0; i--)
				{
					old[i].Finish();
				}
			}
			forms_.Clear();
		}

		// Draws the forms bottom to top, from the topmost main window. Called during an update
		// (a request to redraw every form) or inside a drawing, it does nothing: the frame draws them all.
		public void DrawAllForms()
		{
			if (updating_ || drawing_)
			{
				return;
			}
			drawing_ = true;
			try
			{
				Graphics g = Canvas.GetInstance().GetGraphics();
				int start = 0;
				for (int i = forms_.Count - 1; i >= 0; i--)
				{
					if (forms_[i].CheckMainWindow())
					{
						start = i;
						break;
					}
				}
				List<FormBase> forms = new List<FormBase>(forms_);
				for (int i = start; i < forms.Count; i++)
				{
					if (forms[i].untilActiveHide_)
					{
						continue;
					}
					forms[i].Draw(g);
				}
			}
			finally
			{
				drawing_ = false;
			}
		}
	}
}
