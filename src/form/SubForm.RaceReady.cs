using System;
using java.lang;
using java.util;
using kairo.unity.surface;
using kairo.unity.ui;
using data;
using game;
using main;
using surface;

namespace form
{
	/**
	 * サブ画面: レースの準備
	 */
	public partial class SubForm : MyFormBase
	{
		// レースの準備の項目 (SubForm.EmployAndTouch.csのタッチ種別 0xC0000: 上位8bitがカーソル、下位8bitが項目数)
		private const int TOUCH_RACE_READY = 0xC0000;
		private static readonly string[] RACE_READY_ROW = new string[] {"ﾒｲﾝﾏｼﾝ", "ｻﾌﾞﾏｼﾝ"};

		/**
		 * レースの準備: 行毎に出場するグループとマシンを選んで出走
		 * qlist1_[行] = {ガレージ, グループ}、list1_ = {カーソル, 項目数}、項目は行毎に グループ, マシン
		 */
		private bool UpdateRaceReady()
		{
			if (dialog_ != null)
			{
				int row = list1_[0] / 2;
				if (dialog_.type_ == TYPE_RACE_GROUP && dialog_.result_ != -1)
				{
					SetRaceReady(row, 1, dialog_.result_);
				}
				else if (dialog_.type_ == TYPE_RACE_MACHINE && dialog_.result_ != -1)
				{
					SetRaceReady(row, 0, dialog_.result_);
				}
				dialog_ = null;
			}
			list1_[0] = RollSelect(list1_[0], list1_[1]);
			if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
			{
				int row = list1_[0] / 2;
				Vector list = new Vector();
				int type = TYPE_RACE_GROUP;
				int col = 1;
				string none = "ﾄﾞﾗｲﾊﾞｰがいません";
				if (list1_[0] % 2 == 0)
				{
					// グループ (ドライバーのいる)
					for (int i = 0; i < apdat_.groups_.Length; i++)
					{
						if (apdat_.groups_[i].driver_ != -1)
						{
							list.AddElement(new JInteger(i));
						}
					}
				}
				else
				{
					// マシン (作業中でない)
					type = TYPE_RACE_MACHINE;
					col = 0;
					none = "出走できるﾏｼﾝがありません";
					for (int i = 0; i < apdat_.garage_.Length; i++)
					{
						if (apdat_.garage_[i] != null && apdat_.garage_[i].state_ == Car.STATE_NORMAL)
						{
							list.AddElement(new JInteger(i));
						}
					}
				}
				if (list.Size() == 0)
				{
					dialog_ = MakeDialog(none);
				}
				else
				{
					dialog_ = new SubForm(type);
					dialog_.list1_ = apdat_.IntegerVectorToIntAry(list);
					dialog_.page_ = AppData.ClampMin(Array.IndexOf(dialog_.list1_, qlist1_[row][col]), 0);
				}
				return Push(dialog_);
			}
			if (apdat_.IsPushSoftLabel(17))
			{
				// 入替: メインとサブ
				if (qlist1_.Length >= 2)
				{
					int[] wk = qlist1_[0];
					qlist1_[0] = qlist1_[1];
					qlist1_[1] = wk;
				}
			}
			else if (apdat_.IsPushSoftLabel(18))
			{
				return StartRace();
			}
			return true;
		}

		/**
		 * 行の選択を変える (col 0 マシン、1 グループ)。他の行で使っていれば入れ替える
		 */
		private void SetRaceReady(int row, int col, int value)
		{
			for (int i = 0; i < qlist1_.Length; i++)
			{
				if (i != row && qlist1_[i][col] == value)
				{
					qlist1_[i][col] = qlist1_[row][col];
				}
			}
			qlist1_[row][col] = value;
		}

		/**
		 * 出走: 選びを確かめて覚え、レースを始める
		 */
		private bool StartRace()
		{
			Vector entrants = new Vector();
			for (int i = 0; i < qlist1_.Length; i++)
			{
				int slot = qlist1_[i][0];
				int group = qlist1_[i][1];
				if (slot == -1 && group == -1)
				{
					continue;
				}
				if (slot == -1 || group == -1)
				{
					dialog_ = MakeDialog(LT("<0>のグループとマシンを\n選んでください", RACE_READY_ROW[i]));
					return Push(dialog_);
				}
				Car car = apdat_.garage_[slot];
				if (car == null || car.state_ != Car.STATE_NORMAL)
				{
					dialog_ = MakeDialog(LT("<0>は出走できません", RACE_READY_ROW[i]));
					return Push(dialog_);
				}
				if (apdat_.groups_[group].driver_ == -1)
				{
					dialog_ = MakeDialog(LT("<0>のﾄﾞﾗｲﾊﾞｰがいません", RACE_READY_ROW[i]));
					return Push(dialog_);
				}
				entrants.AddElement(qlist1_[i]);
			}
			if (entrants.Size() == 0)
			{
				dialog_ = MakeDialog("出場するマシンを選んでください");
				return Push(dialog_);
			}
			// 次のレースの初めの選び (ドライバーとマシン)
			for (int i = 0; i < 2; i++)
			{
				apdat_.save_.ints[30 + i * 2] = -1;
				apdat_.save_.ints[31 + i * 2] = -1;
				if (i < entrants.Size())
				{
					int[] e = (int[])entrants.ElementAt(i);
					apdat_.save_.ints[30 + i * 2] = apdat_.groups_[e[1]].driver_;
					apdat_.save_.ints[31 + i * 2] = apdat_.garage_[e[0]].id_;
				}
			}
			int[][] list = new int[entrants.Size()][];
			for (int i = 0; i < list.Length; i++)
			{
				list[i] = (int[])entrants.ElementAt(i);
			}
			return apdat_.frmRace_.Start(list);
		}

		/**
		 * レースの準備の描画
		 */
		private void DrawRaceReady(Graphics g)
		{
			EntryData ed = apdat_.entryData_[apdat_.save_.ints[25]];
			CircuitData cd = ed.GetCircuit();
			int[] wnd = DrawWindow(g, 218, 200, "レース準備", 8, 24, 21, 80, WNDFLAG_BOX);
			int left = wnd[WNDRET_BOX_LEFT] + 10;
			int right = wnd[WNDRET_BOX_RIGHT] - 10;
			int y = GetBoxHeaderY(wnd[WNDRET_BOX_TOP]);
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			string title = ed.name_;
			if (ed.type_ == EntryData.TYPE_GRANDPRIX)
			{
				title = title + " R" + (ed.nextCircuit_ + 1);
			}
			g.DrawString(title + " " + cd.name_, 120, y, Graphics.HCENTER);

			y = wnd[WNDRET_BOX_TOP] + 4;
			for (int i = 0; i < qlist1_.Length; i++)
			{
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString(RACE_READY_ROW[i], left - 5, y);
				y += 16;
				int slot = qlist1_[i][0];
				int group = qlist1_[i][1];
				Car car = null;
				if (slot != -1)
				{
					car = apdat_.garage_[slot];
				}
				for (int j = 0; j < 2; j++)
				{
					int item = i * 2 + j;
					if (list1_[0] == item)
					{
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.FillRect(left - 1, y - 2, right - left + 1, 16);
					}
					GameView.AddTouch(g, 11, left - 1, y - 2, right - left + 1, 16, TOUCH_RACE_READY | (item << 8) | list1_[1], TouchOption.Create(TouchOption.FLAG_SELECT));
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					if (j == 0)
					{
						g.DrawString("ﾄﾞﾗｲﾊﾞｰ", left, y);
						string name = "なし";
						if (group != -1 && apdat_.groups_[group].driver_ != -1)
						{
							name = apdat_.characters_[apdat_.groups_[group].driver_].name_;
						}
						g.DrawString(name, right, y, Graphics.RIGHT);
					}
					else
					{
						g.DrawString("ﾏｼﾝ", left, y);
						string name = "なし";
						if (car != null)
						{
							name = car.name_;
						}
						g.DrawString(name, right, y, Graphics.RIGHT);
					}
					y += 16;
				}
				if (car != null)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LT("速度<0> 加速<1> ｶｰﾌﾞ<2>", car.GetStatus(0) + "\t" + car.GetStatus(1) + "\t" + car.GetStatus(2)), left, y);
					g.DrawString(LT("予想 <0>", apdat_.GetTimeString(cd.GetPreliminary(ed, 0, car, false))), right, y + 14, Graphics.RIGHT);
				}
				y += 32;
			}

			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(LT("<0>周 路面:<1>", ed.GetCircuitParam()[EntryData.CIRCUIT_LAPS] + "\t" + CarData.STATUSNAME[11 + cd.road_]), 120, GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]), Graphics.HCENTER);
		}
	}
}
