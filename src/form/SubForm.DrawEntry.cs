/*
 * Draws the entry window of the sub form, or hands off to DrawCarsAndGroups for any other form
 * type. The entry shown is apdat_.entryData_[list1_[page_]], or nothing when page_ is past the end
 * of list1_. With no entry, a centred notice is drawn. An entry of type TYPE_GRANDPRIX gets a
 * scrollable table of its circuits. Any other entry gets a single-circuit card with prize, record,
 * road surface, best time and a course map. Both entry layouts end with an entry command in the
 * footer.
 */
using System;
using kairo;
using kairo.unity.ui;
using data;
using kairo.unity;
using main;

namespace form {

public partial class SubForm : MyFormBase
{
	void DrawEntry(Graphics g)
	{
		Font fontSaved = g.GetFont();

		if(type_ == TYPE_ENTRY_RACE || type_ == TYPE_ENTRY_GRANDPRIX)
		{
			EntryData ed = null;
			// When page_ is at or past list1_.Length, for example with an empty list, ed stays
			// null and only the notice branch is drawn.
			if(page_ < list1_.Length) {
				ed = apdat_.entryData_[list1_[page_]];
			}
			
			bool raceEntry = false;
			if(ed != null && ed.type_ == EntryData.TYPE_GRANDPRIX) {
				raceEntry = true;
			}
			
			// The box grows for the grand prix table. It adds 8 px, plus 16 more at six or more
			// circuits, so 6 circuits give 186+8+16 = 210.
			int boxWidth = 218;
			int boxHeight = 186;
			if(raceEntry) {
				boxHeight += 8;
				if(ed.circuits_.Length >= 6) {
					boxHeight += 16;
				}
			}

			String title = "ﾚｰｽ ｴﾝﾄﾘｰ";
			if(raceEntry) {
				title = "ｸﾞﾗﾝﾌﾟﾘ ｴﾝﾄﾘｰ";
			}
			int[] pos = DrawWindow(g, boxWidth, boxHeight, title, 8, 30, 21, 80, WNDFLAG_BOX, page_, list1_.Length);
			int xx = pos[WNDRET_BOX_LEFT] + 10;
			int yy = GetBoxHeaderY(pos[WNDRET_BOX_TOP]);
			yy = GetBoxHeaderY(pos[WNDRET_BOX_TOP]);
			if(ed != null) {
				if(ed.highRank_ != -1 && ed.highRank_ <= 2) {
					// The trophy sprite index combines trophy_ and a rank of 0 to 2, three sprites
					// per trophy. For example, trophy_ 1 and highRank_ 2 give n = 5.
					int n = ed.trophy_*3 + ed.highRank_;
					int[] rr = apdat_.resCom_.seb[40].GetSprite(n,0);
					int yyy = yy+12;
					// rr[5] nudges the sprite's vertical position. Below 12 it is raised by half
					// the shortfall, so 8 gives yy+10. Above 23 it is lowered by the excess, so 30
					// gives yy+19.
					if(rr[5] < 12) {
						yyy -= (12 - rr[5])/2;
					}
					if(rr[5] > 23) {
						yyy += rr[5] - 23;
					}
					apdat_.resCom_.DrawSeb(g, pos[WNDRET_BOX_LEFT]+7, yyy, 40, n);
				}
				if(ed.type_ == EntryData.TYPE_GRANDPRIX) {
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(ed.name_, 120, yy, 2);
				}
				else {
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(ed.name_, 120, yy, 2);
				}
			}

			if(ed != null && ed.new_) {
				apdat_.resCom_.DrawSeb(g, pos[WNDRET_BOX_LEFT], pos[WNDRET_BOX_TOP] - 1, 16);

				// This runs on every draw call while the entry is flagged new, so list2_[ed.id_]
				// counts the frames the marker was shown.
				list2_[ed.id_]++;
			}
			
			yy = pos[WNDRET_BOX_TOP] + 8;
			
			if(ed == null)
			{
				int yyy = pos[WNDRET_BOX_TOP] + (pos[WNDRET_BOX_BOTTOM] - pos[WNDRET_BOX_TOP])/2;
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString("エントリー出来る大会は", 120, yyy - 14, 2);
				g.DrawString("開催されていません", 120, yyy - 14 + 16, 2);
			}
			else
			{
				g.SetColor(Graphics.GetColorOfRGB(60,100,200));
				g.DrawString("ﾚﾍﾞﾙ", xx, yy);
				int ix = 57;
				if(En()) ix += 2;
				
				// There are four level pips, each standing for two levels. Pip i is full when i*2
				// < level_-1 and half when equal. Level 5 gives full, full, half, empty. Level 4
				// gives full, full, empty, empty.
				for(int i=0; i<4; i++) {
					int n = 0;
					if(i*2 == ed.level_-1) n = 1;
					else if(i*2 < ed.level_-1) n = 2;
					
					// Frame 0 is drawn first as the empty base, and frame n is drawn on top of it.
					apdat_.resRoom_.DrawSeb(g, ix, yy-1, 22, 0);
					apdat_.resRoom_.DrawSeb(g, ix, yy-1, 22, n);
					ix += 17;
				}

				if(raceEntry)
				{
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					g.DrawString("参加", 135, yy);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LT("<0> ﾁｰﾑ", ed.entries_), pos[WNDRET_BOX_RIGHT] - 10, yy, 4);
					yy += 18;
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					g.DrawString("優勝", xx, yy);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(YEN("万", ed.GetPrize(0)), 125, yy, 4);
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					g.DrawString("挑戦", 135, yy);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LT("<0>回", ed.entryCount_), pos[WNDRET_BOX_RIGHT] - 10, yy, 4);
			
					// The table starts 99 px above the box bottom. With fewer than six circuits it
					// moves down 16, matching the 16 px boxHeight did not add.
					yy = pos[WNDRET_BOX_BOTTOM] - 70;
					yy -= 29;
					if(ed.circuits_.Length < 6) yy += 16;
					
					int focusHeight = 16;

					int x0 = pos[WNDRET_BOX_LEFT] + 10;
					int x1 = pos[WNDRET_BOX_LEFT] + 30;
					int x2 = pos[WNDRET_BOX_RIGHT] - 85;
					int x3 = pos[WNDRET_BOX_RIGHT] -10;
					
					int anzV = ed.circuits_.Length;
					
					Font printFont = g.GetFont();
					int fontSize = printFont.GetSize();
					if(En()) Lib.SetFontSize(g, printFont, 10);
					// Each circuit gets one 16 px row. The row index is offset by scrollValue_,
					// and rows whose index runs past circuits_ are skipped.
					for(int i=0; i<anzV; i++) {
						int yyy = yy + focusHeight*i;
						int v = scrollValue_ + i;
						
						if(ed.circuits_.Length <= v) {
							continue;
						}
						
						data.CircuitData cd = apdat_.circuitData_[ed.circuits_[v][0]];
						g.SetColor(Graphics.GetColorOfRGB(60,100,200));
						if(GameDefines.ISForShenHe) {
							g.DrawString("局"+(v+1), x0 + 5, yyy);
						}
						else {
							g.DrawString("R"+(v+1), x0 + 5, yyy);
						}
						apdat_.resCom_.DrawSeb(g, x1+5, yyy, 32, cd.icon_, 0);
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(cd.name_, x1+25, yyy);

						// Road surface names are read from CarData.STATUSNAME starting at offset
						// 11. The same lookup is used in the single-circuit card.
						String roadName = data.CarData.STATUSNAME[11+cd.road_];
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(roadName, x2 + (x3-x2)/2, yyy, 2);
					}

					// The font size was changed above only when En() is true. Here it is set back
					// so later text uses the original size.
					Lib.SetFontSize(g, printFont, fontSize);
					
					g.SetColor(Graphics.GetColorOfRGB(200, 200, 200));
					// There are anzV+1 horizontal rules, one above each row and one below the
					// last. The four vertical rules at x0 to x3 span the same height.
					for(int i=0; i<anzV+1; i++) {
						int yyy = yy + focusHeight*i -3;
						g.DrawLine(pos[WNDRET_BOX_LEFT] + 10, yyy, pos[WNDRET_BOX_RIGHT]-10, yyy, 1);
					}
					g.DrawLine(x0, yy-3, x0, yy+focusHeight*anzV-3, 1);
					g.DrawLine(x1, yy-3, x1, yy+focusHeight*anzV-3, 1);
					g.DrawLine(x2, yy-3, x2, yy+focusHeight*anzV-3, 1);
					g.DrawLine(x3, yy-3, x3, yy+focusHeight*anzV-3, 1);
				}
				else
				{
					// A non-grand-prix entry is shown using only its first circuit.
					data.CircuitData cd = apdat_.circuitData_[ed.circuits_[0][0]];
					
					int x3 = 130;
					yy += 18;
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					g.DrawString("優勝", xx, yy);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(YEN("万", ed.GetPrize(0)), x3-5, yy, 4);
					yy += 18;
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					g.DrawString("成績", xx, yy);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LT("<0>戦<1>勝", ed.entryCount_ + "\t" + ed.championCount_), x3-5, yy, 4);
					yy += 18;
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					g.DrawString("路面", xx, yy);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(data.CarData.STATUSNAME[11+cd.road_], x3-5, yy, 4);
			
					apdat_.resCom_.DrawSeb(g, x3+5+5, pos[WNDRET_BOX_TOP]+5+2+1, 64);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(apdat_.GetTimeString(cd.bestTime_), pos[WNDRET_BOX_RIGHT] - 10, pos[WNDRET_BOX_TOP]+5, 4);

					int W = 55;
					int H = 48;
					int xxx = x3 + (pos[WNDRET_BOX_RIGHT] - x3)/2 - W/2;
					int yyy = pos[WNDRET_BOX_TOP] + 19;
					Image image = imgCircuits_[page_];
					int[] mm = apdat_.mapInfo_[cd.course_];
					// mm[1] to mm[4] select a region of the circuit image. The offsets centre an
					// mm[3] by mm[4] region inside the 55 by 48 area to the right of x3.
					g.DrawImage(image, xxx + (W-mm[3])/2, yyy + (H-mm[4])/2, mm[1], mm[2], mm[3], mm[4]);

					apdat_.resCom_.DrawSeb(g, x3+2, yy+16-12, 32, apdat_.circuitData_[ed.circuits_[0][0]].icon_);
					
					yy += 16;
					g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
					g.DrawLine(pos[WNDRET_BOX_LEFT] + 2, yy, pos[WNDRET_BOX_RIGHT] - 3, yy, 1);
					g.DrawLine(x3, pos[WNDRET_BOX_TOP] + 2, x3, yy, 1);

					// The hint text and the animated resident character appear only for an entry
					// with exactly one circuit. The resident's frame cycles with loopCounter_
					// modulo its frame count.
					if(ed.circuits_.Length == 1)
					{
						yy = pos[WNDRET_BOX_BOTTOM] - 35;
						int xx0 = pos[WNDRET_BOX_LEFT] + 40;
						TextLayout.Draw(g, cd.hint_, xx0, yy, pos[WNDRET_BOX_RIGHT] - 10 - xx0, 28, Graphics.GetColorOfRGB(60,100,200), 4, 0);
						apdat_.DrawResident(g,
						                    pos[WNDRET_BOX_LEFT]+20,
						                    yy+28,
						                    2,
						                    loopCounter_ % apdat_.resResident_.seb[2].GetMaxFrame(),
						                    apdat_.characters_[0].talk_
						                    );
					}
				}
			
				yy = GetBoxFooterY(pos[WNDRET_BOX_BOTTOM]);
				DrawCommand(g, "エントリーする", 120, yy, 2, true, 10, true, AppData.GetTouchCommandClick());
			}
		}
		else
		{
			DrawCarsAndGroups(g);
		}
	}
}
}
