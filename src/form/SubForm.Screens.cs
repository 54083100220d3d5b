using System;
using java.lang;
using java.util;
using kairo.unity.ui;
using kairo.unity.util;
using kairo.unity.graph;
using data;
using game;
using main;
using surface;

namespace form
{
	/**
	 * サブ画面: メニュー、ダイアログ、会話、イベント、入手、設定、遊び方、セーブ、
	 * レース情報、チーム順位の描画と、描画だけあって操作のない画面の操作
	 */
	public partial class SubForm : MyFormBase
	{
		// メンバー一覧の「新規候補」(-1 ドライバー, -2 メカニック)と見出し(-10以下)
		public const int COLLECTION_DRIVER_NEW = 1;
		public const int COLLECTION_MECHANIC_NEW = 2;
		public const int COLLECTION_MECHANIC_VACANCY = 10;

		// パーツ交換: 組み込み済み
		public const int SELSTATE_ON = 0;

		// ボタンで閉じた (-CANCELCODE_PRESSEDBUTTON)
		public const int CANCELCODE_PRESSEDBUTTON = 99;

		public const string LANG_RESEARCHCOST = "研究ﾃﾞｰﾀを <0> 消費して\nレベルアップします";

		// 結果を読む子画面
		public SubForm dialog_;

		private static readonly string[] EVENT_TITLE = new string[]
		{
			"うれしい知らせ",
			"残念な知らせ",
			"特別な知らせ"
		};

		private static readonly string[] GETITEM_TITLE = new string[]
		{
			"新しい車種",
			"新しい駆動方式",
			"新しいパーツ",
			"新しいスポンサー"
		};

		private const int DIALOG_LINE_H = 16;
		private const int TALK_BOX_Y = 150;
		private const int TALK_BOX_H = 84;

		// 訓練・レベルアップの演出
		private const int TRAINING_RESULT_FRAME = 58;
		private const int LEVELUP_GAUGE_FRAME = 40;
		private const int RESULT_WAIT_FRAME = 69;
		private const int TRAINING_BIG_BONUS_RATE = 10;

		/**
		 * 他の描画処理にない画面を描く
		 */
		private void _draw(Graphics g)
		{
			if (type_ == TYPE_MAIN_MENU)
			{
				if (menus_ != null)
				{
					DrawMenu(g, 0);
				}
			}
			else if (type_ == TYPE_SYSTEM_MENU
				|| type_ == TYPE_RACE_MENU
				|| type_ == TYPE_OFFICE_MENU
				|| type_ == TYPE_TUNE_MENU
				|| type_ == TYPE_MACINE_MENU
				|| type_ == TYPE_SAVE_MENU
				|| type_ == TYPE_TALENT_MENU
				|| type_ == TYPE_MEMBER_MENU
				|| type_ == TYPE_ENTRY_MENU)
			{
				if (menus_ != null)
				{
					DrawMenu(g, 1);
				}
			}
			else if (type_ == TYPE_TALK)
			{
				DrawTalk(g);
			}
			else if (type_ == TYPE_DIALOG || type_ == TYPE_NO_MYMENU)
			{
				DrawDialog(g, true);
			}
			else if (type_ == TYPE_SAVE)
			{
				// セーブが終わるまでボタンは出さない
				DrawDialog(g, saveState_ == 2);
			}
			else if (type_ == TYPE_EVENT)
			{
				DrawEvent(g);
			}
			else if (type_ == TYPE_GETITEM)
			{
				DrawGetItem(g);
			}
			else if (type_ == TYPE_CONFIG)
			{
				DrawConfig(g);
			}
			else if (type_ == TYPE_MANUAL)
			{
				DrawManual(g);
			}
			else if (type_ == TYPE_NEWS)
			{
				DrawNews(g);
			}
			else if (type_ == TYPE_CIRCUIT_INFO)
			{
				DrawCircuitInfo(g);
			}
			else if (type_ == TYPE_RANK)
			{
				DrawRank(g);
			}
			else if (type_ == TYPE_RACE_READY)
			{
				DrawRaceReady(g);
			}
			else if (type_ == TYPE_CLEARPOINT)
			{
				DrawClearPoint(g);
			}
			else if (type_ == TYPE_MAKE_TEAM)
			{
				DrawMakeTeam(g);
			}
			else
			{
				DrawEntry(g);
			}
		}

		/**
		 * 会話: 顔、名前、文章
		 */
		private void DrawTalk(Graphics g)
		{
			Character chara = apdat_.characters_[humanCharaIndex_];
			int bx = 4;
			int bw = 232;
			int by = TALK_BOX_Y;

			// 名前の札
			Font font = g.GetFont(null);
			int nameW = font.StringWidth(chara.name_) + 16;
			apdat_.DrawFillArcRect(g, bx + 4, by - 16, nameW, 20, 4, Graphics.GetColorOfRGB(60, 100, 200), Graphics.GetColorOfRGB(28, 28, 28));
			g.SetColor(Graphics.GetColorOfRGB(245, 255, 241));
			g.DrawString(chara.name_, bx + 4 + nameW / 2, by - 13, Graphics.HCENTER);

			// 枠
			apdat_.DrawFillArcRect(g, bx, by, bw, TALK_BOX_H, 6, Graphics.GetColorOfRGB(250, 250, 245), Graphics.GetColorOfRGB(57, 57, 57));

			// 顔
			apdat_.DrawResident(g, bx + 28, by + TALK_BOX_H - 12, 2,
				loopCounter_ % apdat_.resResident_.seb[2].GetMaxFrame(),
				chara.talk_);

			// 文章
			textLay_.Draw(g, bx + 56, by + 10);
			if (textLay_.IsEnd())
			{
				apdat_.resCom_.seb[4].Draw(g, bx + bw - 10, by + TALK_BOX_H - 8, apdat_.resCom_.img, -1);
			}
			GameView.AddTouch(4);
		}

		/**
		 * ダイアログ: 文章に合わせた枠とボタン
		 * @param buttons ボタンを出す
		 */
		private void DrawDialog(Graphics g, bool buttons)
		{
			string text = text_;
			if (text == null)
			{
				text = string.Empty;
			}
			string[] lines = StringUtil.Split(LT(text), "\n");
			Font font = g.GetFont(null);
			int textW = 0;
			for (int i = 0; i < lines.Length; i++)
			{
				int w1 = font.StringWidth(Graphics.StripTags(lines[i]));
				if (textW < w1)
				{
					textW = w1;
				}
			}
			int buttonsW = 0;
			if (buttons && selectButtons_ != null)
			{
				for (int i = 0; i < selectButtons_.Length; i++)
				{
					buttonsW += font.StringWidth(selectButtons_[i]) + 10 + 20;
				}
			}
			int w = Math.Max(Math.Max(textW, buttonsW) + 32, 120);
			w = AppData.ClampMax(w, 236);
			int h = lines.Length * DIALOG_LINE_H + 20;
			if (buttons)
			{
				h += 26;
			}
			int left = 120 - w / 2;
			int top = 120 - h / 2;
			apdat_.DrawFillArcRect(g, left, top, w, h, 6, Graphics.GetColorOfRGB(245, 245, 245), Graphics.GetColorOfRGB(28, 28, 28));
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			for (int i = 0; i < lines.Length; i++)
			{
				g.DrawString2(lines[i], 120, top + 10 + i * DIALOG_LINE_H, Graphics.HCENTER);
			}
			if (buttons && selectButtons_ != null)
			{
				int y = top + h - 24;
				for (int i = 0; i < selectButtons_.Length; i++)
				{
					int[] area = apdat_.GetEvenlyDivisionArea(left + 10, left + w - 10, 10, i, selectButtons_.Length);
					DrawCommand(g, selectButtons_[i], area[0] + (area[1] - area[0]) / 2, y, Graphics.HCENTER, i == select_, 5, i == select_, AppData.GetTouchCommandDLGSelect(i));
				}
			}
		}

		/**
		 * イベント: 絵と文章 (ページ毎)
		 */
		private void DrawEvent(Graphics g)
		{
			frame_++;
			eventAnim_[0]++;
			int id = eventIds_[page_];
			ResourceManager res = resEvents_[id];

			int[] wnd = DrawWindow(g, 203, 186, EVENT_TITLE[id], 8, 8, 8, 80, WNDFLAG_BOX);
			int px = wnd[WNDRET_BOX_LEFT] + 4;
			int py = wnd[WNDRET_BOX_TOP] + 4;
			int pcy = py + 79;

			if (id == EVENT_SPECIAL)
			{
				eventAnim_[1] = eventAnim_[0] / 4 % res.seb[RESSPECIAL_SEB_MINI_HAPPY].GetMaxFrame();
				eventAnim_[2] = eventAnim_[0] / 4 % res.seb[RESSPECIAL_SEB_MINI_SAD].GetMaxFrame();
				res.seb[RESSPECIAL_SEB_BG].DrawFrame(g, px, py, res.img, 0, -1);
				// 窓が下りてくる
				int wy = pcy - 39 - Graph.Easing(40, 0, 16, frame_, 80);
				res.DrawSeb(g, 120, pcy - 2, RESSPECIAL_SEB_SHADOW);
				res.DrawSeb(g, 120, wy, RESSPECIAL_SEB_WINDOW);
				res.DrawSeb(g, 60, pcy - 1, RESSPECIAL_SEB_MINI_HAPPY, eventAnim_[1]);
				res.DrawSeb(g, 180, pcy - 1, RESSPECIAL_SEB_MINI_SAD, eventAnim_[2]);
			}
			else
			{
				eventAnim_[1] = eventAnim_[0] / 4 % res.seb[RESHAPPY_SEB_CHARA].GetMaxFrame();
				eventAnim_[2] = eventAnim_[0] / 6 % res.seb[RESHAPPY_SEB_MINI].GetMaxFrame();
				res.seb[RESHAPPY_SEB_BG].DrawFrame(g, px, py, res.img, 0, -1);
				// 話者が跳ねて出てくる
				int cy = pcy - 1 + Graph.Easing(24, 0, 16, frame_, 80);
				res.DrawSeb(g, 120, cy, RESHAPPY_SEB_CHARA, eventAnim_[1]);
				res.DrawSeb(g, 60, pcy - 1, RESHAPPY_SEB_MINI, eventAnim_[2]);
				res.DrawSeb(g, 180, pcy - 1, RESHAPPY_SEB_MINI, eventAnim_[2], 1);
			}

			// 文章
			int ty = pcy + 6;
			TextLayout.Draw(g, eventTexts_[page_], wnd[WNDRET_BOX_LEFT] + 8, ty, wnd[WNDRET_BOX_RIGHT] - wnd[WNDRET_BOX_LEFT] - 16, wnd[WNDRET_BOX_BOTTOM] - ty - 4, Graphics.GetColorOfRGB(30, 30, 30), 4, 2);

			if (frame_ >= 17)
			{
				apdat_.resCom_.seb[4].Draw(g, wnd[WNDRET_BOX_RIGHT] - 5, wnd[WNDRET_BOTTOM] - 5, apdat_.resCom_.img, -1);
			}
			GameView.AddTouch(4);
		}

		/**
		 * 入手: 車種、駆動方式、パーツ、スポンサー
		 */
		private void DrawGetItem(Graphics g)
		{
			frame_++;
			int kind = list1_[0];
			int id = list1_[1];
			int imageId = eventIds_[0];
			ResourceManager res = resEvents_[imageId];

			int[] wnd = DrawWindow(g, 203, 186, GETITEM_TITLE[kind], 8, 8, 8, 80, WNDFLAG_BOX);

			// イベント絵
			res.seb[0].DrawFrame(g, wnd[WNDRET_BOX_LEFT] + 4, wnd[WNDRET_BOX_TOP] + 4, res.img, 0, -1);
			int pcy = wnd[WNDRET_BOX_TOP] + 4 + 79;
			res.DrawSeb(g, 120, pcy - 39, 1);	// 机の背景

			// 机の上に出てくる
			int iy = pcy - 39 + 24 - Graph.Easing(16, 0, 16, frame_, 80);
			string name = string.Empty;
			string message = string.Empty;
			if (kind == GETITEM_CAR)
			{
				CarData carData = apdat_.carData_[id];
				apdat_.DrawCar(g, 120, iy, carData, 4, apdat_.teamData_[0].color_, -1, frame_);
				name = carData.GetName();
				message = "新しい車種を開発できます";
			}
			else if (kind == GETITEM_DRIVE)
			{
				DriveData driveData = apdat_.driveData_[id];
				apdat_.resRoom_.DrawSeb(g, 120 - 16, iy - 20, 18, id);
				name = driveData.name_;
				message = "新しい駆動方式を手に入れました";
			}
			else if (kind == GETITEM_PARTS)
			{
				PartsData partsData = apdat_.partsData_[id];
				apdat_.resCom_.DrawSeb(g, 120 - 8, iy - 13, 8, partsData.GetTypeIcon(), 1);
				name = partsData.GetName();
				message = "を手に入れました";
			}
			else if (kind == GETITEM_SPONSOR)
			{
				SponsorData sponsorData = apdat_.sponsorData_[id];
				apdat_.resCom_.DrawSeb(g, 120 - 8, iy - 13, 8, sponsorData.icon_, 1);
				name = sponsorData.name_;
				message = "がスポンサー候補になりました";
			}

			int liney = pcy + 10;
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawString(name, 120, liney, Graphics.HCENTER);
			if (kind == GETITEM_PARTS)
			{
				Font font = g.GetFont(null);
				apdat_.resCom_.DrawSeb(g, 120 + font.StringWidth(name) / 2 + 4, liney, 34, apdat_.partsData_[id].rank_);
			}
			liney += 20;
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(message, 120, liney, Graphics.HCENTER);

			if (frame_ >= 17)
			{
				apdat_.resCom_.seb[4].Draw(g, wnd[WNDRET_BOX_RIGHT] - 5, wnd[WNDRET_BOTTOM] - 5, apdat_.resCom_.img, -1);
			}
			GameView.AddTouch(4);
		}

		/**
		 * 遊び方
		 */
		private void DrawManual(Graphics g)
		{
			int[] wnd = DrawWindow(g, 218, 186, "遊び方", 8, 8, 21, 80, WNDFLAG_BOX, page_, apdat_.manualTexts_.Length);
			int textW = 146;
			if (!Jp())
			{
				textW = 186;
			}
			int x = wnd[WNDRET_BOX_LEFT] + (wnd[WNDRET_BOX_RIGHT] - wnd[WNDRET_BOX_LEFT] - textW) / 2;
			textLay_.Draw(g, x, wnd[WNDRET_BOX_TOP] + 8);
			DrawCommand(g, "閉じる", 120, GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]), Graphics.HCENTER, true, 10, true, AppData.GetTouchCommandClick());
		}

		/**
		 * ニュース: 6行ずつのページ
		 */
		private void DrawNews(Graphics g)
		{
			int lineH = 18;
			int[] wnd = DrawWindow(g, 178, 167, "ニュース", 8, 8, 21, 70, WNDFLAG_BOX, page_, pagesNum_);
			int top = wnd[WNDRET_BOX_TOP] + 6;
			g.ClipRect(wnd[WNDRET_BOX_LEFT], top, wnd[WNDRET_BOX_RIGHT] - wnd[WNDRET_BOX_LEFT], NEWS_LINES * lineH, true);
			try
			{
				textLay_.Draw(g, wnd[WNDRET_BOX_LEFT] + 8, top - page_ * NEWS_LINES * lineH);
			}
			finally
			{
				g.PopClip();
			}
			if (page_ + 1 < pagesNum_)
			{
				apdat_.resCom_.seb[4].Draw(g, wnd[WNDRET_BOX_RIGHT] - 5, wnd[WNDRET_BOTTOM] - 5, apdat_.resCom_.img, -1);
			}
			GameView.AddTouch(4);
		}

		/**
		 * レース情報: エントリーの全レースを1ページ1レースで
		 */
		public static SubForm MakeCircuitInfo(int entry)
		{
			SubForm sf = new SubForm(TYPE_CIRCUIT_INFO);
			sf.arg1_ = entry;
			sf.list1_ = new int[AppData.GetInstance().entryData_[entry].circuits_.Length];
			for (int i = 0; i < sf.list1_.Length; i++)
			{
				sf.list1_[i] = i;
			}
			return sf;
		}

		/**
		 * レース情報: 1ページ1レース
		 */
		private void DrawCircuitInfo(Graphics g)
		{
			EntryData ed = apdat_.entryData_[arg1_];
			int race = list1_[page_];
			int[] circuit = ed.circuits_[race];
			CircuitData cd = apdat_.circuitData_[circuit[EntryData.CIRCUIT_ID]];

			int[] wnd = DrawWindow(g, 218, 186, "レース情報", 8, 24, 21, 80, WNDFLAG_BOX, page_, list1_.Length);
			int xx = wnd[WNDRET_BOX_LEFT] + 10;
			int yy = GetBoxHeaderY(wnd[WNDRET_BOX_TOP]);

			// 見出し: ラウンドとコース
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawString(ed.name_ + " R" + (race + 1), xx - 5, yy);

			yy = wnd[WNDRET_BOX_TOP] + 8;
			apdat_.resCom_.DrawSeb(g, xx, yy, 32, cd.icon_, 0);
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(cd.name_, xx + 20, yy);

			int x3 = 130;
			yy += 18;
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawString("路面", xx, yy);
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(CarData.STATUSNAME[11 + cd.road_], x3 - 5, yy, Graphics.RIGHT);
			yy += 16;
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawString("周回", xx, yy);
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(LT("<0>周", circuit[EntryData.CIRCUIT_LAPS]), x3 - 5, yy, Graphics.RIGHT);
			yy += 16;
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawString("開催", xx, yy);
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(LT("<0>週目", circuit[EntryData.CIRCUIT_OPEN_WEEK] + 1), x3 - 5, yy, Graphics.RIGHT);
			yy += 16;
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawString("優勝", xx, yy);
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(YEN("万", ed.GetPrize(race, 0)), x3 - 5, yy, Graphics.RIGHT);

			// 最速ラップ
			apdat_.resCom_.DrawSeb(g, x3 + 5 + 5, wnd[WNDRET_BOX_TOP] + 5 + 2 + 1, 64);
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(apdat_.GetTimeString(cd.bestTime_), wnd[WNDRET_BOX_RIGHT] - 10, wnd[WNDRET_BOX_TOP] + 5, Graphics.RIGHT);

			// コース図
			if (imgCircuits_ != null && page_ < imgCircuits_.Length)
			{
				int W = 55;
				int H = 48;
				int xxx = x3 + (wnd[WNDRET_BOX_RIGHT] - x3) / 2 - W / 2;
				int yyy = wnd[WNDRET_BOX_TOP] + 19;
				int[] mm = apdat_.mapInfo_[cd.course_];
				g.DrawImage(imgCircuits_[page_], xxx + (W - mm[3]) / 2, yyy + (H - mm[4]) / 2, mm[1], mm[2], mm[3], mm[4]);
			}

			yy += 18;
			g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
			g.DrawLine(wnd[WNDRET_BOX_LEFT] + 2, yy, wnd[WNDRET_BOX_RIGHT] - 3, yy, 1);
			g.DrawLine(x3, wnd[WNDRET_BOX_TOP] + 2, x3, yy, 1);

			// 攻略ヒント
			yy += 6;
			TextLayout.Draw(g, cd.hint_, xx, yy, wnd[WNDRET_BOX_RIGHT] - 10 - xx, wnd[WNDRET_BOX_BOTTOM] - yy - 4, Graphics.GetColorOfRGB(60, 100, 200), 4, 0);

			DrawCommand(g, "閉じる", 120, GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]), Graphics.HCENTER, true, 10, true, AppData.GetTouchCommandClick());
		}

		/**
		 * チーム順位 (開催中のグランプリ)
		 * ページ0: 順位表、ページ1: 選んだチームのレース毎の成績
		 */
		private void DrawRank(Graphics g)
		{
			EntryData ed = apdat_.entryData_[apdat_.save_.ints[24]];
			int[][] teams = new int[0][];
			if (ed.record_ != null && ed.record_.temas_ != null)
			{
				teams = ed.record_.temas_;
			}
			string title = "チーム順位";
			if (page_ == 1)
			{
				title = "レース成績";
			}
			int[] wnd = DrawWindow(g, 218, 186, title, 8, 24, 21, 80, WNDFLAG_BOX, page_, 2);
			int left = wnd[WNDRET_BOX_LEFT] + 10;
			int right = wnd[WNDRET_BOX_RIGHT] - 10;
			int y = GetBoxHeaderY(wnd[WNDRET_BOX_TOP]);
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(ed.name_, 120, y, Graphics.HCENTER);

			y = wnd[WNDRET_BOX_TOP] + 6;
			if (page_ == 0)
			{
				for (int i = scrollValue_; i < scrollValue_ + SHOW_RANK_H && i < teams.Length; i++)
				{
					int team = teams[i][0];
					if (select_ == i)
					{
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.FillRect(left - 1, y - 2, right - left + 1, 16);
					}
					GameView.AddTouch(g, 11, left - 1, y - 2, right - left + 1, 16, TOUCH_MASK_USER | i);
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(LT("<0>位", i + 1), left + 24, y, Graphics.RIGHT);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					if (team == 0)
					{
						g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
					}
					g.DrawString(apdat_.teamData_[team].name_, left + 32, y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(UNI("pt", teams[i][1]), right, y, Graphics.RIGHT);
					y += 16;
				}
				DrawScroll(g, wnd, teams.Length, SHOW_RANK_H, 0, TOUCH_MASK_USER);
			}
			else if (select_ < teams.Length)
			{
				int team = teams[select_][0];
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString(apdat_.teamData_[team].name_, left, y);
				y += 18;
				for (int race = 0; race < ed.circuits_.Length && race < SHOW_RANK_H - 1; race++)
				{
					CircuitData cd = apdat_.circuitData_[ed.circuits_[race][EntryData.CIRCUIT_ID]];
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("R" + (race + 1), left, y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(cd.name_, left + 24, y);
					int rank = -1;
					int point = -1;
					if (ed.record_ != null && ed.record_.records_ != null && race < ed.record_.records_.Length && ed.record_.records_[race] != null)
					{
						rank = ed.GetRaceRank(race, team);
						point = ed.GetRacePoint(race, team);
					}
					if (rank == -1)
					{
						g.DrawString("---", right, y, Graphics.RIGHT);
					}
					else
					{
						g.DrawString(LT("<0>位 <1>", (rank + 1) + "\t" + UNI("pt", AppData.ClampMin(point, 0))), right, y, Graphics.RIGHT);
					}
					y += 16;
				}
			}
		}

		/**
		 * 描画だけあって操作のない画面の操作
		 */
		private bool UpdateScreens()
		{
			if (type_ == TYPE_ENTRY_RACE || type_ == TYPE_ENTRY_GRANDPRIX)
			{
				return UpdateEntry();
			}
			else if (type_ == TYPE_RACE_READY)
			{
				return UpdateRaceReady();
			}
			else if (type_ == TYPE_TRAINING)
			{
				return UpdateTraining();
			}
			else if (type_ == TYPE_LEVELUP)
			{
				return UpdateLevelup();
			}
			else if (type_ == TYPE_GARAGE)
			{
				return UpdateGarage();
			}
			else if (type_ == TYPE_REPAIR_CAR)
			{
				return UpdateRepairCar();
			}
			else if (type_ == TYPE_NEWS)
			{
				if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
				{
					page_ = AppData.ClampMin(page_ - 1, 0);
				}
				else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
				{
					page_ = AppData.ClampMax(page_ + 1, pagesNum_ - 1);
				}
				else if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
				{
					if (page_ + 1 >= pagesNum_)
					{
						return Pop();
					}
					page_++;
				}
				else if (apdat_.IsPushSoftLabel(3))
				{
					return Pop();
				}
			}
			else if (type_ == TYPE_WAIT)
			{
				// 待ち終わり (Updateが待ちを数えてからここに来る)
				return Pop();
			}
			else if (type_ == TYPE_CLEARPOINT)
			{
				return UpdateClearPoint();
			}
			else if (type_ == TYPE_MAKE_TEAM)
			{
				return UpdateMakeTeam();
			}
			else
			{
				return UpdateMembersAndGroups();
			}
			return true;
		}

		/**
		 * レース/グランプリのエントリー
		 */
		private bool UpdateEntry()
		{
			if (dialog_ != null)
			{
				if (dialog_.type_ == TYPE_DIALOG && dialog_.result_ == 0)
				{
					EntryData ed = apdat_.entryData_[list1_[page_]];
					ed.Entry();
					ClearEntryNew();
					result_ = 0;
					return Pop();
				}
				dialog_ = null;
			}
			if (list1_.Length == 0)
			{
				if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || apdat_.IsPushSoftLabel(3))
				{
					return Pop();
				}
				return true;
			}
			TurnPage();
			if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
			{
				EntryData ed = apdat_.entryData_[list1_[page_]];
				dialog_ = MakeDialog(LT("<0>に\nエントリーします", ed.name_), BUTTONSTR_HAI_IIE);
				return Push(dialog_);
			}
			else if (apdat_.IsPushSoftLabel(14))
			{
				// レース情報
				SubForm sf = MakeCircuitInfo(list1_[page_]);
				if (type_ == TYPE_ENTRY_RACE && imgCircuits_ != null)
				{
					sf.imgCircuits_ = new Image[] {imgCircuits_[page_]};
					sf.refImgCircuits_ = true;
				}
				return Push(sf);
			}
			else if (apdat_.IsPushSoftLabel(3))
			{
				ClearEntryNew();
				return Pop();
			}
			return true;
		}

		/** 左右キーで list1_ のページを回す (回したら true) */
		private bool TurnPage()
		{
			if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
			{
				page_ = (page_ - 1 + list1_.Length) % list1_.Length;
				return true;
			}
			if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
			{
				page_ = (page_ + 1) % list1_.Length;
				return true;
			}
			return false;
		}

		/** 見たレースのNEW!を消す */
		private void ClearEntryNew()
		{
			for (int i = 0; i < list2_.Length; i++)
			{
				if (list2_[i] > 0)
				{
					apdat_.entryData_[i].new_ = false;
				}
			}
		}

		/**
		 * ドライバーの訓練
		 * mode_ 0:選択 1:訓練中 2:結果
		 */
		private bool UpdateTraining()
		{
			Character unit = apdat_.characters_[apdat_.groups_[value1_].driver_];
			if (mode_ == 0)
			{
				if (canvas_.CheckKeyRepeat(KEYBIT_UP))
				{
					MoveTrainingSelect(-1);
				}
				else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
				{
					MoveTrainingSelect(1);
				}
				else if (canvas_.CheckKeyRepeat(KEYBIT_LEFT) && pagesNum_ > 1)
				{
					select_ = (select_ - SHOW_TRAINING_H + list1_.Length) % list1_.Length;
					MoveTrainingSelect(0);
				}
				else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT) && pagesNum_ > 1)
				{
					select_ = (select_ + SHOW_TRAINING_H) % list1_.Length;
					MoveTrainingSelect(0);
				}
				if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
				{
					if (select_ >= list1_.Length || list1_[select_] == -1)
					{
						return true;
					}
					TrainingData training = apdat_.trainingData_[list1_[select_]];
					if (training.cost_ > 0 && apdat_.save_.lngs[0] < training.cost_)
					{
						return Push(MakeDialog("お金が足りません"));
					}
					if (unit.stamina_ < training.stamina_)
					{
						return Push(MakeDialog("体力が足りません"));
					}
					if (training.researchData_ > apdat_.save_.ints[22])
					{
						return Push(MakeDialog("研究データが足りません"));
					}
					StartTraining(unit, training);
					return true;
				}
				if (apdat_.IsPushSoftLabel(3))
				{
					return Pop();
				}
			}
			else if (mode_ == 1)
			{
				frame_++;
				if (frame_ >= TRAINING_RESULT_FRAME)
				{
					// 体力を使い切った
					TrainingData training = apdat_.trainingData_[list1_[select_]];
					unit.stamina_ = AppData.ClampMin(unit.stamina_ - training.stamina_, 0);
					mode_ = 2;
					frame_ = 0;
				}
			}
			else if (mode_ == 2)
			{
				frame_++;
				if (frame_ > RESULT_WAIT_FRAME && canvas_.CheckKeyPulse(KEYBIT_SELECT))
				{
					for (int i = 0; i < list2_.Length; i++)
					{
						unit.status_[i] += list2_[i];
					}
					unit.useAuraType_ = -1;
					result_ = 0;
					return Pop();
				}
			}
			return true;
		}

		/** 訓練の選択を動かす (空き行は飛ばす) */
		private void MoveTrainingSelect(int add)
		{
			if (list1_.Length == 0)
			{
				return;
			}
			int step = add;
			if (step == 0)
			{
				step = -1;
			}
			for (int i = 0; i < list1_.Length; i++)
			{
				if (add != 0 || i > 0)
				{
					select_ = (select_ + step + list1_.Length) % list1_.Length;
				}
				if (list1_[select_] != -1)
				{
					break;
				}
			}
		}

		/** 訓練の支払いと効果 */
		private void StartTraining(Character unit, TrainingData training)
		{
			if (training.cost_ > 0)
			{
				apdat_.AddReport(1, 2, training.cost_);
				apdat_.SubMoney(training.cost_);
			}
			else if (training.cost_ < 0)
			{
				value3_ = -training.cost_;
				apdat_.AddReport(0, 2, value3_);
				apdat_.AddMoney(value3_);
			}
			if (training.researchData_ > 0)
			{
				apdat_.SubResearch(training.researchData_);
			}

			// オーラがあれば訓練に使う
			int auraRate = 100;
			if (unit.auraLevel_ != -1)
			{
				unit.UseAura(0);
				auraRate = Character.AURAPARAM[AppData.Clamp(unit.auraLevel_, 0, Character.AURAPARAM.Length - 1)][0];
			}

			trainingBigBonus_ = false;
			bool up = false;
			for (int j = 0; j < training.effect_.Length && j < TrainingData.TRAINING_TO_STATUS.Length; j++)
			{
				if (training.effect_[j][TrainingData.EFFP_UP] > 0)
				{
					up = true;
				}
			}
			if (up && AppData.Random(100) < TRAINING_BIG_BONUS_RATE)
			{
				trainingBigBonus_ = true;
			}

			list2_ = new int[unit.status_.Length];
			value2_ = 0;
			for (int j = 0; j < training.effect_.Length && j < TrainingData.TRAINING_TO_STATUS.Length; j++)
			{
				int statusId = TrainingData.TRAINING_TO_STATUS[j];
				int gain = training.effect_[j][TrainingData.EFFP_UP];
				if (gain > 0)
				{
					// 伸びは EFFP_UP～EFFP_MAX
					if (training.effect_[j].Length > TrainingData.EFFP_MAX && training.effect_[j][TrainingData.EFFP_MAX] > gain)
					{
						gain += AppData.Random(training.effect_[j][TrainingData.EFFP_MAX] - gain + 1);
					}
					gain = gain * auraRate / 100;
					if (trainingBigBonus_)
					{
						gain *= 2;
					}
					// 上限まで
					gain = AppData.Clamp(gain, 0, AppData.ClampMin(unit.status_[statusId + 1] - unit.status_[statusId], 0));
				}
				else if (gain < 0)
				{
					gain = Math.Max(gain, -unit.status_[statusId]);
				}
				list2_[statusId] = gain;
				value2_ += gain;
			}
			mode_ = 1;
			frame_ = 0;
		}

		/**
		 * メカニックのレベルアップ (研究データは支払い済み)
		 * mode_ 0:計算 1:レベルアップ中 2:結果
		 */
		private bool UpdateLevelup()
		{
			Character unit = chara_;
			if (mode_ == 0)
			{
				list2_ = new int[unit.status_.Length];
				for (int i = 0; i < Character.MECHANIC_STATUS.Length; i++)
				{
					int statusId = Character.MECHANIC_STATUS[i];
					int gain = 2 + AppData.Random(4);
					list2_[statusId] = AppData.Clamp(gain, 0, AppData.ClampMin(unit.status_[statusId + 1] - unit.status_[statusId], 0));
				}
				// 月給も上がる
				value3_ = unit.cost_;
				if (unit.cost_ > 0)
				{
					value3_ = (unit.cost_ * 110 / 100 + 9) / 10 * 10;
				}
				mode_ = 1;
				frame_ = 0;
			}
			else if (mode_ == 1)
			{
				frame_++;
				if (frame_ >= LEVELUP_GAUGE_FRAME)
				{
					mode_ = 2;
					frame_ = 0;
				}
			}
			else if (mode_ == 2)
			{
				frame_++;
				if (frame_ > RESULT_WAIT_FRAME && canvas_.CheckKeyPulse(KEYBIT_SELECT))
				{
					unit.level_++;
					unit.cost_ = value3_;
					for (int i = 0; i < list2_.Length; i++)
					{
						unit.status_[i] += list2_[i];
					}
					result_ = 0;
					return Pop();
				}
			}
			return true;
		}

		/**
		 * ガレージ
		 * scrollValue_ 0:車の情報 1:コマンド (select_ 1売却 2分解 3ペイント)
		 */
		private bool UpdateGarage()
		{
			if (dialog_ != null)
			{
				if (dialog_.type_ == TYPE_DIALOG && dialog_.result_ == 0)
				{
					int slot = list1_[page_];
					Car car = apdat_.garage_[slot];
					if (car != null)
					{
						int price = car.GetSalePrice();
						apdat_.AddReport(0, 5, price);
						apdat_.AddMoney(price);
						apdat_.RemoveGarageCar(slot);
						scrollValue_ = 0;
						select_ = 0;
					}
				}
				dialog_ = null;
			}
			if (TurnPage())
			{
				scrollValue_ = 0;
				select_ = 0;
			}
			int pageSlot = list1_[page_];
			Car selected = apdat_.garage_[pageSlot];
			bool command = selected != null && selected.state_ == Car.STATE_NORMAL;
			int commandMax = 2;
			if (BitUtil.Check(apdat_.save_.ints[6], 32))
			{
				commandMax = 3;
			}
			if (!command)
			{
				scrollValue_ = 0;
				select_ = 0;
			}
			else if (scrollValue_ == 0)
			{
				if (canvas_.CheckKeyRepeat(KEYBIT_DOWN) || apdat_.IsPushSoftLabel(16))
				{
					scrollValue_ = 1;
					select_ = 1;
					return true;
				}
			}
			else
			{
				if (apdat_.IsPushSoftLabel(16) || (canvas_.CheckKeyRepeat(KEYBIT_UP) && select_ <= 1))
				{
					scrollValue_ = 0;
					select_ = 0;
					return true;
				}
				if (canvas_.CheckKeyRepeat(KEYBIT_UP))
				{
					select_--;
				}
				else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
				{
					select_++;
				}
				select_ = AppData.Clamp(select_, 1, commandMax);
			}

			if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
			{
				if (selected == null)
				{
					// 空きに新車を開発
					SubForm sf = new SubForm(TYPE_CREATE_CAR);
					sf.garage_ = pageSlot;
					return Push(sf);
				}
				if (!command)
				{
					// 開発中
					return true;
				}
				if (scrollValue_ == 0)
				{
					SubForm sf = new SubForm(TYPE_PARTS_EQUIP);
					sf.arg1_ = pageSlot;
					return Push(sf);
				}
				if (select_ == 1)
				{
					dialog_ = MakeDialog(LT("<0>を\n<1>で売却します", selected.name_ + "\t" + YEN("万円", selected.GetSalePrice())), BUTTONSTR_HAI_IIE, 1);
					return Push(dialog_);
				}
				else if (select_ == 2)
				{
					dialog_ = new SubForm(TYPE_ANALYSIS);
					dialog_.arg1_ = pageSlot;
					return Push(dialog_);
				}
				else if (select_ == 3)
				{
					if (!selected.GetData().Check(8))
					{
						return Push(MakeDialog("この車は色を変更できません"));
					}
					dialog_ = new SubForm(TYPE_PAINT);
					dialog_.arg1_ = pageSlot;
					return Push(dialog_);
				}
			}
			else if (apdat_.IsPushSoftLabel(3))
			{
				return Pop();
			}
			return true;
		}

		/**
		 * 修理する車の選択 (arg1_ = グループ)
		 */
		private bool UpdateRepairCar()
		{
			Group group = apdat_.groups_[arg1_];
			if (list1_.Length == 0)
			{
				if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || apdat_.IsPushSoftLabel(3))
				{
					return Pop();
				}
				return true;
			}
			TurnPage();
			if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
			{
				Car car = apdat_.garage_[list1_[page_]];
				group.repair_ = car;
				group.SetCar(car);
				group.SetMechanicWork(Group.MECWORK_REPAIR, AppData.ClampMin(car.GetStatus(3) - car.durability_, 1) * Group.REPAIR_INTERVAL);
				apdat_.save_.ints[8] = group.GetMainTalkChara();
				result_ = 0;
				return Pop();
			}
			else if (apdat_.IsPushSoftLabel(13))
			{
				// 修理をやめる
				if (group.mecWork_ == Group.MECWORK_REPAIR)
				{
					group.repair_ = null;
					group.ResetWork();
				}
				result_ = 0;
				return Pop();
			}
			else if (apdat_.IsPushSoftLabel(3))
			{
				return Pop();
			}
			return true;
		}
	}
}
