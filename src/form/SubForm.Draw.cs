/*
 * Draws the form by shifting the drawing origin to center a 240-pixel layout on larger game
 * screens, then calling _draw.
 */
using main;
using kairo.unity.ui;
using kairo.unity.form;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		public override void Draw(Graphics g)
		{
			base.Draw(g);

			int x = x_;
			int y = y_;

			if (view_.GetGameWidth() > 240 || view_.GetGameHeight() > 240)
			{
				FormBase f = formMan_.GetForm(0);
				int id = f.GetId();

				// このID以外はこのフォームの位置を左上固定にせずに中央寄せする
				if (!((id == 2 || id == 3) && IsMenu()))
				{
					// For a 320-wide game, x shifts by (320 - 240) / 2 = 40.
					x += (view_.GetGameWidth() - 240) / 2;
					y += (view_.GetGameHeight() - 240) / 2;
				}
			}

			g.SetOrigin(x, y);

			var font = g.GetFont(null);
			int savedFontSize = font.GetSize();

			// The finally block restores the origin and font size even if _draw throws, so later
			// drawing is not offset or resized.
			try
			{
				_draw(g);
			}
			finally
			{
				g.SetOrigin(0, 0);
				Lib.SetFontSize(g, g.GetFont(null), savedFontSize);
			}
		}
	}
}
