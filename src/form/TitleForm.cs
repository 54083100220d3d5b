using System;
using kairo.unity.form;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.surface;
using kairo.unity.util;
using main;
using surface;

namespace form
{
	/**
	 * タイトル
	 * セーブデータを選んでメニュー(続きから/最初から/削除する)を出す
	 */
	public class TitleForm : MyFormBase
	{
		public const int FORM_ID = 1;
		private const int SLOT_NUM = 2;
		private const int SLOT_X = 20;
		private const int SLOT_Y = 84;
		private const int SLOT_W = 200;
		private const int SLOT_H = 50;
		private const int SLOT_STEP = 58;

		private int select_;
		// 結果を読むメニュー
		private SubForm saveMenu_;
		// 引継ぎのあるﾁｰﾑ結成
		private SubForm makeTeam_;

		public TitleForm() : base(FORM_ID)
		{
		}

		public override string ToString()
		{
			return "TitleForm:" + select_;
		}

		public override bool Init()
		{
			base.Init();
			canvas_.DecideKeyState();
			select_ = AppData.Clamp(apdat_.sysSave_.ints[10], 0, SLOT_NUM - 1);
			saveMenu_ = null;
			apdat_.ClearPopupMessages();
			apdat_.PlayBgm(AppData.BGM[0]);
			SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[0], null, null);
			return true;
		}

		public override bool Update()
		{
			if (makeTeam_ != null)
			{
				SubForm team = makeTeam_;
				makeTeam_ = null;
				if (team.result_ == 0)
				{
					return StartNewGame(team.list1_[0], team.list1_[1]);
				}
				return true;
			}
			if (saveMenu_ != null)
			{
				int result = saveMenu_.result_;
				saveMenu_ = null;
				if (result == 0)
				{
					return ContinueGame();
				}
				else if (result == 1)
				{
					return StartNewGame();
				}
				else if (result == 2)
				{
					return DeleteSlot(select_);
				}
				return true;
			}
			select_ = RollSelect(select_, SLOT_NUM);
			if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
			{
				saveMenu_ = new SubForm(SubForm.TYPE_SAVE_MENU, 136, SLOT_Y + SLOT_STEP * select_ + 4);
				return Push(saveMenu_);
			}
			return true;
		}

		/**
		 * 続きから: 選んだデータを読み込んで部屋へ
		 */
		private bool ContinueGame()
		{
			try
			{
				apdat_.LoadGame(select_, false);
			}
			catch (Exception e)
			{
				Log.Info(e);
				return Push(SubForm.MakeDialog("セーブデータがありません"));
			}
			return formMan_.ChangeCurrentForm(apdat_.frmRoom_, false);
		}

		/**
		 * 最初から: 新しいチームで部屋へ
		 */
		private bool StartNewGame()
		{
			// 前のゲームから引き継げる車があればﾁｰﾑ結成
			for (int i = 0; i < apdat_.takeCars_.Length; i++)
			{
				if (apdat_.takeCars_[i][0] == 1)
				{
					makeTeam_ = new SubForm(SubForm.TYPE_MAKE_TEAM);
					return Push(makeTeam_);
				}
			}
			return StartNewGame(-1, -1);
		}

		/**
		 * 引き継ぐ車種 car とﾊﾟｰﾂ parts (-1はなし) で始める
		 */
		private bool StartNewGame(int car, int parts)
		{
			apdat_.currentSaveSlot_ = select_;
			apdat_.sysSave_.ints[10] = select_;
			apdat_.NewGame();
			// チーム名
			if (StringEx.Length(apdat_.teamData_[0].name_) > 0)
			{
				apdat_.save_.strs[0] = apdat_.teamData_[0].name_;
			}
			apdat_.TakeOver(car, parts);
			try
			{
				apdat_.SaveSystem();
			}
			catch (Exception e)
			{
				Log.Info(e);
			}
			return formMan_.ChangeCurrentForm(apdat_.frmRoom_, false);
		}

		/**
		 * 削除する: セーブ(手動と自動)を消す
		 */
		private bool DeleteSlot(int slot)
		{
			RecordStore recordStore = null;
			try
			{
				recordStore = RecordStore.OpenRecordStore(0);
				recordStore.WriteRecord(1 + slot, new byte[0]);
				recordStore.WriteRecord(3 + slot, new byte[0]);
				apdat_.sysSave_.ints[6 + slot] = AppData.defSysSaveI_[6 + slot];
				apdat_.sysSave_.ints[8 + slot] = AppData.defSysSaveI_[8 + slot];
				for (int i = 2; i < 10; i += 2)
				{
					apdat_.sysSave_.strs[i + slot] = AppData.defSysSaveS_[i + slot];
				}
				apdat_.SaveSystem();
			}
			catch (Exception e)
			{
				Log.Info(e);
				return Push(SubForm.MakeDialog("削除に失敗しました"));
			}
			finally
			{
				if (recordStore != null)
				{
					recordStore.CloseRecordStore();
				}
			}
			return Push(SubForm.MakeDialog(LT("データ<0>を削除しました", slot + 1)));
		}

		/** 保存されているか */
		private bool IsSaved(int slot)
		{
			return apdat_.sysSave_.ints[6 + slot] != AppData.defSysSaveI_[6 + slot];
		}

		public override void Draw(Graphics g)
		{
			int dx = (view_.GetGameWidth() - 240) / 2;
			int dy = (view_.GetGameHeight() - 240) / 2;
			g.SetOrigin(dx, dy);
			Font font = g.GetFont(null);
			int fontSize = font.GetSize();
			try
			{
				g.SetColor(Graphics.GetColorOfRGB(34, 48, 82));
				g.FillRect(0, 0, 240, 240);

				// タイトル
				Lib.SetFontSize(g, font, 20);
				g.SetColor(Graphics.GetColorOfRGB(255, 220, 60));
				g.DrawString("レーシングチーム", 120, 24, Graphics.HCENTER);
				Lib.SetFontSize(g, font, fontSize);
				g.SetColor(Graphics.GetColorOfRGB(245, 245, 245));
				g.DrawString("～ チーム経営シミュレーション ～", 120, 52, Graphics.HCENTER);

				// セーブデータ
				for (int slot = 0; slot < SLOT_NUM; slot++)
				{
					int y = SLOT_Y + SLOT_STEP * slot;
					int bg = Graphics.GetColorOfRGB(245, 245, 245);
					if (slot == select_)
					{
						bg = AppData.COLOR_SELECT_BG;
					}
					apdat_.DrawFillArcRect(g, SLOT_X, y, SLOT_W, SLOT_H, 6, bg, Graphics.GetColorOfRGB(28, 28, 28));
					GameView.AddTouch(g, 11, SLOT_X, y, SLOT_W, SLOT_H, TOUCH_MASK_USER | slot, TouchOption.Create(TouchOption.FLAG_SELECT));
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(LT("データ<0>", slot + 1), SLOT_X + 8, y + 5);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					if (!IsSaved(slot))
					{
						g.DrawString("データなし", SLOT_X + SLOT_W / 2, y + 26, Graphics.HCENTER);
						continue;
					}
					int date = apdat_.sysSave_.ints[6 + slot];
					g.DrawString(apdat_.sysSave_.strs[2 + slot], SLOT_X + SLOT_W - 8, y + 5, Graphics.RIGHT);
					g.DrawString(LT("<0>年目 <1>月 第<2>週", (date / 10000 + 1) + "\t" + (date / 100 % 100 + 1) + "\t" + (date % 100 + 1)), SLOT_X + 8, y + 27);
					long money = 0;
					long.TryParse(apdat_.sysSave_.strs[6 + slot], out money);
					g.DrawString(YEN("万円", money), SLOT_X + SLOT_W - 8, y + 27, Graphics.RIGHT);
				}
				if (saveMenu_ == null)
				{
					g.SetColor(Graphics.GetColorOfRGB(245, 245, 245));
					g.DrawString("データを選んでください", 120, 212, Graphics.HCENTER);
				}
			}
			finally
			{
				g.SetOrigin(0, 0);
				Lib.SetFontSize(g, font, fontSize);
			}
		}

		public override void SetTouchValue(int type, int value)
		{
			if ((type & unchecked((int)0xffff0000)) == TOUCH_MASK_USER)
			{
				select_ = AppData.Clamp(value, 0, SLOT_NUM - 1);
				return;
			}
			base.SetTouchValue(type, value);
		}

		public override int GetTouchValue(int type, int index)
		{
			if ((type & unchecked((int)0xffff0000)) == TOUCH_MASK_USER)
			{
				return select_;
			}
			return base.GetTouchValue(type, index);
		}
	}
}
