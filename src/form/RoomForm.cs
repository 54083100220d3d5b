using System;
using kairo.common.cfg;
using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.surface;
using kairo.unity.util;
using java.util;
using data;
using game;
using main;
using surface;

namespace form
{
	/**
	 * 部屋 (ホーム)
	 * 時間が進み、グループの作業を見て、メニューを開く
	 */
	public class RoomForm : MyFormBase
	{
		public const int FORM_ID = 2;
		// 1週にかかるフレーム (速度「普通」)
		private const int WEEK_FRAMES = 40;
		// デバッグメニュー (0キー、DEBUG_CMDのとき)
		private const int KEYBIT_DEBUG = 1 << 0;
		// ソフトキー
		private const int SOFT_INFO = 12;
		private const int SOFT_MENU = 8;
		// ガレージの行をタッチでマシーンメニュー
		private const int TOUCH_GARAGE = 0x140000;
		// メンバーの名前をタッチでメンバーメニュー
		private const int TOUCH_MEMBER = 0x150000;
		private const int GROUP_Y = 62;
		private const int GROUP_H = 58;
		private const int GROUP_STEP = 62;
		private static readonly string[] WORK_NAME = new string[]
		{
			"待機中",
			"<0>の開発 <1>%",
			"<0>のﾊﾟｰﾂ組込 <1>%",
			"<0>の研究 <1>%",
			"<0>の修理 <1>%",
			"<0>の改良 <1>%",
			"<0>の改良 <1>%"
		};

		// 選んでいるグループ
		private int group_;
		// タップでグループ情報を開く
		private bool openGroup_;
		private bool openGarage_;
		// タップしたメンバー (-1はなし)
		private int openMember_ = -1;

		public RoomForm() : base(FORM_ID)
		{
		}

		public override string ToString()
		{
			return "RoomForm:" + group_;
		}

		public override bool Init()
		{
			base.Init();
			canvas_.DecideKeyState();
			group_ = 0;
			openGroup_ = false;
			for (int i = 0; i < apdat_.groups_.Length; i++)
			{
				apdat_.ResetRoomObjects(i);
			}
			UpdateRoomResource();
			apdat_.PlayBgm(AppData.BGM[1]);
			SetSoftLabel(AppData.softLabels_[SOFT_INFO], AppData.softLabels_[SOFT_MENU], null, null);
			return true;
		}

		public override bool Resume()
		{
			base.Resume();
			canvas_.DecideKeyState();
			group_ = AppData.Clamp(group_, 0, apdat_.groups_.Length - 1);
			UpdateRoomResource();
			return true;
		}

		/** 部屋にいるヒトの色付き画像 */
		private void UpdateRoomResource()
		{
			Vector humans = new Vector();
			apdat_.AddRoomDefaultResource(humans);
			for (int i = 0; i < apdat_.allHumans_.Size(); i++)
			{
				humans.AddElement(apdat_.allHumans_.ElementAt(i));
			}
			apdat_.UpdateResource(humans);
		}

		public override bool Update()
		{
			apdat_.FramePopupMessage();

			// 時間を進める (高速は倍)
			int steps = AppData.WEEK_STEPS / WEEK_FRAMES;
			if (apdat_.save_.ints[15] == 1)
			{
				steps *= 2;
			}
			for (int i = 0; i < steps; i++)
			{
				bool week = apdat_.NextStep();
				if (formMan_.GetTopForm() != this || week)
				{
					break;
				}
			}
			// 吹き出し
			for (int i = 0; i < apdat_.humans_[Human.TYPE_STAFF].Size(); i++)
			{
				((Human)apdat_.humans_[Human.TYPE_STAFF].ElementAt(i)).UpdateFukidashi();
			}
			if (formMan_.GetTopForm() != this)
			{
				openGroup_ = false;
				openGarage_ = false;
				return true;
			}

			// レースの週: 出走の準備
			int race = apdat_.GetRaceEntry();
			if (race != -1)
			{
				return apdat_.frmRace_.Ready(race);
			}

			// グループの選択
			group_ = RollSelect(group_, apdat_.groups_.Length);

			if (openGroup_ || apdat_.IsPushSoftLabel(SOFT_INFO))
			{
				openGroup_ = false;
				SubForm sf = new SubForm(SubForm.TYPE_GROUPINFO);
				sf.value1_ = group_;
				return Push(sf);
			}
			if (openGarage_)
			{
				openGarage_ = false;
				return Push(SubForm.MakeMachineMenu(8, 160));
			}
			if (openMember_ != -1)
			{
				SubForm sf = new SubForm(SubForm.TYPE_MEMBER_MENU, 80, 100);
				sf.value1_ = openMember_;
				openMember_ = -1;
				return Push(sf);
			}
			if (Config.DEBUG_CMD && canvas_.CheckKeyPulse(KEYBIT_DEBUG))
			{
				return Push(new DebugForm());
			}
			if (apdat_.IsPushSoftLabel(SOFT_MENU, KEYBIT_SELECT))
			{
				return Push(new SubForm(SubForm.TYPE_MAIN_MENU, 4, 24));
			}
			return true;
		}

		/**
		 * 試合日程: 出場中の大会のレース情報
		 */
		public void ProgramMode()
		{
			int entry = apdat_.save_.ints[24];
			if (entry == -1)
			{
				entry = apdat_.save_.ints[23];
			}
			if (entry == -1)
			{
				apdat_.Push(SubForm.MakeDialog("出場している大会が\nありません"));
				return;
			}
			SubForm sf = SubForm.MakeCircuitInfo(entry);
			sf.page_ = AppData.Clamp(apdat_.entryData_[entry].nextCircuit_, 0, sf.list1_.Length - 1);
			apdat_.Push(sf);
		}

		public override void Draw(Graphics g)
		{
			DrawCenter(g, _draw);
		}

		private void _draw(Graphics g)
		{
			g.SetColor(Graphics.GetColorOfRGB(214, 206, 190));
			g.FillRect(0, 0, 240, 240);

			// 日付と資金
			int[] date = apdat_.save_.ints;
			apdat_.DrawFillArcRect(g, 2, 2, 236, 40, 4, Graphics.GetColorOfRGB(34, 48, 82), Graphics.GetColorOfRGB(28, 28, 28));
			g.SetColor(Graphics.GetColorOfRGB(245, 255, 241));
			g.DrawString(apdat_.save_.strs[0], 8, 6);
			g.DrawString(LT("<0>年目 <1>月 第<2>週", (date[0] + 1) + "\t" + (date[1] + 1) + "\t" + (date[2] + 1)), 232, 6, Graphics.RIGHT);
			g.SetColor(Graphics.GetColorOfRGB(255, 220, 60));
			g.DrawString(LT("資金 <0>", YEN("万円", apdat_.save_.lngs[0])), 8, 23);
			g.DrawString(LT("研究ﾃﾞｰﾀ <0>", UNI("pt", apdat_.save_.ints[22])), 232, 23, Graphics.RIGHT);

			// 時計
			int hour = apdat_.GetHour();
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(LT("<0>時", hour), 232, 44, Graphics.RIGHT);

			// グループ
			for (int i = 0; i < apdat_.groups_.Length; i++)
			{
				DrawGroup(g, i, GROUP_Y + GROUP_STEP * i);
			}

			// 出場中の大会
			int y = GROUP_Y + GROUP_STEP * apdat_.groups_.Length + 4;
			int[] running = new int[] {apdat_.save_.ints[24], apdat_.save_.ints[23]};
			for (int i = 0; i < running.Length; i++)
			{
				if (running[i] == -1)
				{
					continue;
				}
				EntryData ed = apdat_.entryData_[running[i]];
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString(ed.name_, 8, y);
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				if (ed.nextCircuit_ < ed.circuits_.Length)
				{
					int weeks = AppData.ClampMin(ed.circuits_[ed.nextCircuit_][EntryData.CIRCUIT_OPEN_WEEK] - ed.progressWeek_, 0);
					if (weeks == 0)
					{
						g.DrawString(LT("R<0> 今週", ed.nextCircuit_ + 1), 232, y, Graphics.RIGHT);
					}
					else
					{
						g.DrawString(LT("R<0> あと<1>週", (ed.nextCircuit_ + 1) + "\t" + weeks), 232, y, Graphics.RIGHT);
					}
				}
				y += 16;
			}

			// ガレージ
			int cars = 0;
			for (int i = 0; i < apdat_.garage_.Length; i++)
			{
				if (apdat_.garage_[i] != null)
				{
					cars++;
				}
			}
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(LT("ガレージ <0>/<1>", cars + "\t" + apdat_.garage_.Length), 8, 222);
			GameView.AddTouch(g, 11, 4, 218, 116, 18, TOUCH_GARAGE);
			g.DrawString(LT("ｽﾎﾟﾝｻｰ <0>社", apdat_.sponsors_.Size()), 232, 222, Graphics.RIGHT);
		}

		/** グループの様子 */
		private void DrawGroup(Graphics g, int index, int y)
		{
			Group group = apdat_.groups_[index];
			int bg = Graphics.GetColorOfRGB(245, 245, 245);
			if (index == group_)
			{
				bg = Graphics.GetColorOfRGB(255, 230, 190);
			}
			apdat_.DrawFillArcRect(g, 4, y, 232, GROUP_H, 6, bg, Graphics.GetColorOfRGB(57, 57, 57));
			GameView.AddTouch(g, 11, 4, y, 232, GROUP_H, TOUCH_MASK_USER | index);

			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawString(group.GetName(), 10, y + 4);
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			if (group.driver_ != -1)
			{
				g.DrawString(apdat_.characters_[group.driver_].name_, 230, y + 4, Graphics.RIGHT);
				GameView.AddTouch(g, 11, 150, y + 2, 82, 16, TOUCH_MEMBER | group.driver_);
			}
			else
			{
				g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
				g.DrawString("ﾄﾞﾗｲﾊﾞｰなし", 230, y + 4, Graphics.RIGHT);
			}
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(LT("ﾒｶﾆｯｸ <0>人", group.mechanic_.Size()), 10, y + 22);
			int[] mechanics = apdat_.IntegerVectorToIntAry(group.mechanic_);
			for (int i = 0; i < mechanics.Length; i++)
			{
				g.DrawString(apdat_.characters_[mechanics[i]].omit_, 80 + 38 * i, y + 22);
				GameView.AddTouch(g, 11, 78 + 38 * i, y + 20, 36, 16, TOUCH_MEMBER | mechanics[i]);
			}

			// 作業
			string work = WORK_NAME[0];
			if (group.GetMemberNum() == 0)
			{
				work = "メンバーがいません";
			}
			else if (group.mecWork_ != Group.MECWORK_NOTHING && group.mecWork_ < WORK_NAME.Length)
			{
				string name = string.Empty;
				int progress = 0;
				if (group.mecMaxTime_ > 0)
				{
					progress = group.mecTime_ * 100 / group.mecMaxTime_;
				}
				if (group.mecWork_ == Group.MECWORK_DEVCAR || group.mecWork_ == Group.MECWORK_DEVPARTS)
				{
					if (group.car_ != null)
					{
						name = group.car_.name_;
					}
				}
				else if (group.mecWork_ == Group.MECWORK_RESEARCH && group.mecResearch_ != -1)
				{
					name = apdat_.itemData_[group.mecResearch_].name_;
				}
				else if (group.mecWork_ == Group.MECWORK_REPAIR && group.car_ != null)
				{
					name = group.car_.name_;
					progress = group.car_.durability_ * 100 / AppData.ClampMin(group.car_.GetStatus(3), 1);
				}
				else if (group.mecWork_ == Group.MECWORK_TUNECAR && group.mecCar_ != -1)
				{
					name = apdat_.carData_[group.mecCar_].name_;
				}
				else if (group.mecWork_ == Group.MECWORK_TUNEPARTS && group.mecParts_ != -1)
				{
					name = apdat_.partsData_[group.mecParts_].name_;
				}
				work = LT(WORK_NAME[group.mecWork_], name + "\t" + AppData.Clamp(progress, 0, 100));
			}
			g.DrawString(work, 10, y + 40);
		}

		public override void SetTouchValue(int type, int value)
		{
			if ((type & unchecked((int)0xffff0000)) == TOUCH_MASK_USER)
			{
				group_ = AppData.Clamp(value, 0, apdat_.groups_.Length - 1);
				openGroup_ = true;
				return;
			}
			if ((type & unchecked((int)0xffff0000)) == TOUCH_GARAGE)
			{
				openGarage_ = true;
				return;
			}
			if ((type & unchecked((int)0xffff0000)) == TOUCH_MEMBER)
			{
				openMember_ = value;
				return;
			}
			base.SetTouchValue(type, value);
		}

		public override int GetTouchValue(int type, int index)
		{
			if ((type & unchecked((int)0xffff0000)) == TOUCH_MASK_USER)
			{
				return group_;
			}
			return base.GetTouchValue(type, index);
		}
	}
}
