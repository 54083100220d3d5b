using java.lang;
using java.util;
using kairo.unity.ui;
using main;
using surface;

namespace form
{
	/**
	 * サブ画面: ゲームの終わりのｸﾘｱﾎﾟｲﾝﾄ集計と、引継ぎのあるﾁｰﾑ結成
	 */
	public partial class SubForm : MyFormBase
	{
		private const int POINT_ROW_H = 20;
		private const int MAKETEAM_ROW_H = 26;

		/**
		 * ｸﾘｱﾎﾟｲﾝﾄ: ページの項目と数え上げたﾎﾟｲﾝﾄ（小計と合計は数え終わってから）
		 */
		private void DrawClearPoint(Graphics g)
		{
			int[] box = DrawWindow(g, 218, 186, "ｸﾘｱﾎﾟｲﾝﾄ", 8, 8, 21, 80, WNDFLAG_BOX, page_, POINT_PAGE.Length);
			int left = box[WNDRET_BOX_LEFT] + 8;
			int right = box[WNDRET_BOX_RIGHT] - 8;
			int y = box[WNDRET_BOX_TOP] + 6;
			for (int i = GetPointStart(page_); i < POINT_PAGE[page_]; i++)
			{
				if (i == POINT_TOTAL1 || i == POINT_TOTAL2)
				{
					g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
					g.DrawLine(left, y - 3, right, y - 3, 1.0f);
					if (edEffectPoints_[i] == edPoints_[i])
					{
						g.SetColor(Graphics.GetColorOfRGB(200, 100, 60));
						g.DrawString(edItems_[i], right, y, Graphics.RIGHT);
					}
				}
				else
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(edItems_[i], left, y);
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(UNI("P", edEffectPoints_[i]), right, y, Graphics.RIGHT);
				}
				y += POINT_ROW_H;
			}
			DrawCommand(g, page_ + 1 < POINT_PAGE.Length ? "次へ" : "閉じる", 120, GetBoxFooterY(box[WNDRET_BOX_BOTTOM]), Graphics.HCENTER, true, 10, true, AppData.GetTouchCommandClick());
			GameView.AddTouch(4);
		}

		// ページの最初の項目
		private static int GetPointStart(int page)
		{
			return page == 0 ? 0 : POINT_PAGE[page - 1];
		}

		/**
		 * ｸﾘｱﾎﾟｲﾝﾄ: 項目を順に POINT_ADD ずつ数え上げる
		 * SELECT で数え終わり → 次のページ → ﾊｲｽｺｱと引継ぎを残して閉じる
		 */
		private bool UpdateClearPoint()
		{
			bool counting = false;
			for (int i = GetPointStart(page_); i < POINT_PAGE[page_]; i++)
			{
				if (edEffectPoints_[i] != edPoints_[i])
				{
					edEffectPoints_[i] = AppData.ClampMax(edEffectPoints_[i] + POINT_ADD[i], edPoints_[i]);
					counting = true;
					break;
				}
			}
			if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
			{
				if (counting)
				{
					for (int i = GetPointStart(page_); i < POINT_PAGE[page_]; i++)
					{
						edEffectPoints_[i] = edPoints_[i];
					}
				}
				else if (page_ + 1 < POINT_PAGE.Length)
				{
					page_++;
				}
				else
				{
					apdat_.SetClearPoint(edPoints_[POINT_TOTAL2]);
					result_ = 0;
					return Pop();
				}
			}
			return true;
		}

		/**
		 * ﾁｰﾑ結成: 引き継ぐ車種とﾊﾟｰﾂ (list1_)、始めるボタン
		 */
		private void DrawMakeTeam(Graphics g)
		{
			int[] box = DrawWindow(g, 218, 150, "ﾁｰﾑ結成", 8, 8, 21, 80, WNDFLAG_BOX);
			int left = box[WNDRET_BOX_LEFT] + 10;
			int right = box[WNDRET_BOX_RIGHT] - 10;
			int y = box[WNDRET_BOX_TOP] + 8;
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString("前のﾁｰﾑから引き継ぐもの", 120, y, Graphics.HCENTER);
			string[] labels = new string[] {"車種", "ﾊﾟｰﾂ"};
			string[] names = new string[] {"なし", "なし"};
			if (list1_[0] != -1)
			{
				names[0] = apdat_.carData_[list1_[0]].GetName();
			}
			if (list1_[1] != -1)
			{
				names[1] = apdat_.partsData_[list1_[1]].GetName();
			}
			for (int i = 0; i < labels.Length; i++)
			{
				y += MAKETEAM_ROW_H;
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString(labels[i], left, y);
				DrawCommand(g, names[i], right, y, Graphics.RIGHT, select_ == i, 5, select_ == i, AppData.GetTouchCommandDLGSelect(i));
			}
			DrawCommand(g, "この内容で始める", 120, GetBoxFooterY(box[WNDRET_BOX_BOTTOM]), Graphics.HCENTER, select_ == 2, 10, select_ == 2, AppData.GetTouchCommandDLGSelect(2));
		}

		/**
		 * ﾁｰﾑ結成: 車種(78)とﾊﾟｰﾂ(79)を選び直し、始めるなら result_ 0
		 */
		private bool UpdateMakeTeam()
		{
			if (dialog_ != null)
			{
				int index = dialog_.type_ == TYPE_TAKECARS ? 0 : 1;
				if (dialog_.result_ == -CANCELCODE_PRESSEDBUTTON)
				{
					list1_[index] = -1;
				}
				else if (dialog_.result_ != -1)
				{
					list1_[index] = dialog_.result_;
				}
				dialog_ = null;
			}
			if (canvas_.CheckKeyRepeat(KEYBIT_UP))
			{
				select_ = (select_ + 2) % 3;
			}
			else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
			{
				select_ = (select_ + 1) % 3;
			}
			if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
			{
				if (select_ == 2)
				{
					result_ = 0;
					return Pop();
				}
				int[][] take = select_ == 0 ? apdat_.takeCars_ : apdat_.takeParts_;
				Vector ids = new Vector();
				for (int i = 0; i < take.Length; i++)
				{
					if (take[i][0] == 1)
					{
						ids.AddElement(new JInteger(i));
					}
				}
				if (ids.Size() == 0)
				{
					return true;
				}
				dialog_ = new SubForm(select_ == 0 ? TYPE_TAKECARS : TYPE_TAKEPARTS);
				dialog_.list1_ = apdat_.IntegerVectorToIntAry(ids);
				dialog_.arg1_ = select_ == 0 ? apdat_.teamData_[0].color_ : list1_[1];
				return Push(dialog_);
			}
			if (apdat_.IsPushSoftLabel(3))
			{
				return Pop();
			}
			return true;
		}
	}
}
